/*
 * Turns one attribute definition into a grid column. The definition always sits at Selection[0],
 * and the value, sort, editability, justification, string and export members all read it from
 * there. The constructor copies the title, name, token and asset type from the definition, then
 * appends whatever attributes the valid-values lookup needs. When the definition's token is in the
 * list of access-restricted-enabled attributes, an extra ".@Any" attribute is requested, and the
 * raw text becomes a localized "AccessRestricted" label for restricted assets.
 * GetConcreteColumnTerms expands an attribute declared on an abstract asset type into one column
 * per concrete type.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Model;
using ElviRa.Profile;
using V1Utility = ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
	public class AttributeColumnTerm : ColumnTerm 
	{
		private readonly IAttributeDefinition _definition;
	    private readonly IRetrieveAccessRestrictedEnabledAttributes _retrieveAccessRestrictedEnabledAttributes;

		public override object GetValue(CellArguments args)
		{
			IAttributeDefinition def = Selection[0];
			IAttribute attr = args.Asset.GetAttribute(def);
			// A missing attribute yields null. A multivalue attribute yields its Values
			// collection, and any other attribute yields its single Value.
			return attr == null ? null : (def.IsMultivalue ? attr.Values : attr.Value);
		}

		public override bool IsSortable
		{
			get
			{ 
				IAttributeDefinition def = Selection[0];
				// Multivalue and long-text attributes cannot be sorted; every other attribute type
				// can.
				return !(def.IsMultivalue || def.AttributeType == AttributeType.LongText);
			}
		}

		public override bool IsEditable
		{
			get 
			{
				IAttributeDefinition def = Selection[0];
				return def.IsReadOnly ? false : true;
			}
		}

		public override bool IsRequired
		{
			get
			{
				IAttributeDefinition def = Selection[0];
				return def.IsRequired;
			}
		}

		public override string GetDataType(CellArguments args)
		{
			IAttributeDefinition def = Selection[0];
			return def.AttributeType.ToString();
		}

		public AttributeColumnTerm(IAttributeDefinition definition)
		{
			_retrieveAccessRestrictedEnabledAttributes = ServiceLocator.Locator.Resolve<IRetrieveAccessRestrictedEnabledAttributes>();
			_definition = definition;

			Title = Definition.DisplayName;
			Name = Definition.DisplayName;
			Token = Definition.Token;

			AssetTypes = new AssetTypeSelection(new[] { Definition.AssetType });
			Selection.Add(Definition);

			// These go in after the definition, so Selection[0] stays the column's own attribute.
			Selection.Add(ValidValuesHelper.GetValidValuesNeededAttributes(Definition));
		}

		public AttributeColumnTerm(string token) 
			: this(Meta.GetAttributeDefinition(token)) 
		{ }

		public override AttributeSelection GetNeededAttributes(IControlManager controlManager)
		{
			// The control manager decides the base attributes. For an access-restricted token such
			// as "Owners", the term "Owners.@Any" is added as well.
			var attributeSelection = controlManager.GetNeededAttributes(Definition);

			if (IsAccessRestrictedEnabled())
			{
				var accessRestrictedDefinition =
					Helper.ToAttributeDefinition(_definition.Token + ".@Any");
				attributeSelection.Add(accessRestrictedDefinition);
			}

			return attributeSelection;
		}

		private bool IsAccessRestrictedEnabled()
		{
		    // The list is fetched again on every call and compared to the token by exact string
		    // equality.
		    return _retrieveAccessRestrictedEnabledAttributes.Get().Any(token => token == _definition.Token);
		}

		public override IAttribute GetAttribute(CellArguments args, Asset a)
		{
			return a.GetAttribute(Selection[0]);
		}

		public override ColumnSelection.ColumnSort GetSort(IQuery2 query)
		{
			var def = Selection[0];
			// Walks the query and each of its SubQuery levels. The first ordering found decides
			// the sort. If none is found, the base implementation decides.
			for(var q = query; q != null; q = q.SubQuery)
			{
				// For a derived attribute, the Base chain is followed to its root, and only the
				// root's ordering is checked. If A has Base B and B has Base C, each query is
				// asked for OrderBy[C].
				var baseDef = def.Base;
				if (baseDef != null)
				{
					while (baseDef.Base != null)
					{
						baseDef = baseDef.Base;
					}
					if(q.OrderBy[baseDef] != null)
					{
						return ColumnSelection.GetColumnSort(q.OrderBy[baseDef].Direction);
					}
				}
				else if(q.OrderBy[def] != null)
				{
					return ColumnSelection.GetColumnSort(q.OrderBy[def].Direction);
				}
			}
			return base.GetSort(query);
		}

		public override Justification Justification
		{
			get
			{
				return ApplyJustification(Selection[0]);
			}
		}

		public IAttributeDefinition Definition
		{
			get
			{
				return _definition;
			}
		}

		private static Justification ApplyJustification(IAttributeDefinition def)
		{
			// A multivalue attribute is left-aligned whatever its type. After that, numeric tokens
			// ending in "Parent" are left-aligned and other numerics are centered.
			if (def.IsMultivalue)
			{
				return Justification.Left;
			}

			if (def.AttributeType == AttributeType.Numeric)
			{
				return def.Token.EndsWithOrdinal("Parent") ? Justification.Left : Justification.Center;
			}
			if (def.AttributeType == AttributeType.Text)
			{
				return Justification.Center;
			}
			if (def.AttributeType == AttributeType.Date)
			{
				return Justification.Center;
			}
			if (def.AttributeType == AttributeType.Relation)
			{
				return Justification.Center;
			}
			// A Rank attribute is centered only when its token ends in "State.Code". Any type not
			// listed here falls through to left alignment.
			if (def.AttributeType == AttributeType.Rank && def.Token.EndsWithOrdinal("State.Code"))
			{
				return Justification.Center;
			}
			if (def.AttributeType == AttributeType.Boolean)
			{
				return Justification.Center;
			}

			return Justification.Left;
		}

		public override string GetStringValue(CellArguments args)
		{
			return GetStringValueFromAttributeDefinition(Selection[0], args);
		}

		public override object GetExportValue(CellArguments args)
		{
			return GetValueFromAttributeDefinition(Selection[0], args);
		}

		public override string GetRawText(CellArguments args)
		{
			// The restriction check runs before the control manager, so a restricted asset never
			// has its actual value rendered as text.
			if (IsAccessRestrictedEnabled() && Helper.IsAccessRestricted(args.Asset, _definition))
			{
				return ServiceLocator.Locator.Resolve<ILocalizer>().Resolve("AccessRestricted");
			}
			return Global.ControlManager.GetRawText(Selection[0], args.Asset, ControlInfo.RenderMode.ReadOnly, args.PendingUpdates, args.List);
		}

		public override System.Type GetExportValueType(CellArguments args)
		{
			return GetExportValueTypeFromAttributeDefinition(Selection[0]);
		}

		public static IEnumerable<ColumnTerm> GetConcreteColumnTerms(string token)
		{
			IAttributeDefinition definition = Meta.GetAttributeDefinition(token);
			// Each concrete type's definition is looked up by the abstract definition's Name. The
			// Select is deferred, so these lookups and the new columns happen only when the result
			// is enumerated.
			return definition.AssetType.ConcreteAssetTypes
				.Select(assetType => assetType.GetAttributeDefinition(definition.Name))
				.Select(concreteDefinition => new AttributeColumnTerm(concreteDefinition));
		}
		
		public override bool GetIsEditable(CellArguments args)
		{
				// The control builder is asked in Edit mode, with an empty dictionary and a list
				// holding only this asset. The cell is editable only when both the definition and
				// the builder allow it.
				var builder = Global.ControlManager.GetControlBuilder(Definition);
				var info = Global.ControlManager.CreateControlInfo(args.Asset, Definition,
				                                                   ControlInfo.RenderMode.Edit, global::System.Collections.EmptyDictionary.Default,
				                                                   new AssetList{args.Asset});
			return IsEditable && builder.IsEditable(info);
		}

	}

}
