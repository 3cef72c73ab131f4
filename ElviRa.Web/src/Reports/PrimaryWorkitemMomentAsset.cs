/*
 * A lightweight record for one primary workitem row that stores only the estimate, the change
 * date, the retire date and the group key. Group names are kept in a map on the manager and shared
 * across records. The manager's predicates decide which field each read or write goes to; any
 * other attribute is not stored and reads as null.
 */
using System;


// ReSharper disable once CheckNamespace
namespace ElviRa.Web.Reports {
	public class PrimaryWorkitemMomentAsset : LightAsset<PrimaryWorkitemMomentAsset, PrimaryWorkitemMomentAssetManager> {
		DateTime changeDate;
		DateTime? retireDate;
		float estimate;
		Object groupKey;

		public override object GetAttributeValue(IAttributeDefinition attribdef) {
			if (AssetCreator.IsEstimateAttrDef(attribdef)) return estimate;
			if (AssetCreator.IsChangeDateDef(attribdef)) return changeDate;
			if (AssetCreator.IsRetireDateDef(attribdef)) return retireDate;
			if (AssetCreator.IsGroupAttributeDefinition(attribdef)) return attribdef.Coerce(groupKey);
			// The name comes from the manager's shared map; a null or unknown key reads as "NONE".
			if (AssetCreator.IsGroupNameAttributeDefinition(attribdef)) return groupKey != null && AssetCreator.GroupNames.ContainsKey(groupKey) ? AssetCreator.GroupNames[groupKey] : "NONE";
			return null;
		}
		public override void LoadAttribute(IAttributeDefinition attribdef, object value) {
			// DBNull values are skipped, so the field keeps its previous value or its default.
			if (value is DBNull) {
				return;
			}
			if (AssetCreator.IsEstimateAttrDef(attribdef)) estimate = (float)value;
			if (AssetCreator.IsChangeDateDef(attribdef)) changeDate = (DateTime)value;
			if (AssetCreator.IsRetireDateDef(attribdef)) retireDate = (DateTime?)value;
			if (AssetCreator.IsGroupAttributeDefinition(attribdef)) groupKey = value;
			// The name is stored once per key, using the group key already loaded for this record
			// as the map key; the string is interned because many records share the same few
			// names.
			if (AssetCreator.IsGroupNameAttributeDefinition(attribdef) && !AssetCreator.GroupNames.ContainsKey(groupKey)) AssetCreator.GroupNames.Add(groupKey, String.Intern((string)value));
		}
	}
}
