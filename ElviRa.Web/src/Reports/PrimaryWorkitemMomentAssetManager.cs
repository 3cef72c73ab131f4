/*
 * Holds the attribute predicates and the shared group-name map used by PrimaryWorkitemMomentAsset
 * records. The query sets the predicates once when it builds the manager. Every record created
 * through the manager then consults those predicates and adds names to the one shared map.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Reports {
	public class PrimaryWorkitemMomentAssetManager : LightAssetManager<PrimaryWorkitemMomentAsset, PrimaryWorkitemMomentAssetManager> {
		public Func<IAttributeDefinition, bool> IsRetireDateDef { get; set; }
		public Func<IAttributeDefinition, bool> IsChangeDateDef { get; set; }
		public Func<IAttributeDefinition, bool> IsEstimateAttrDef { get; set; }
		public Func<IAttributeDefinition, bool> IsGroupAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsGroupNameAttributeDefinition { get; set; }

		/// <summary>
		/// Keyed by the raw group key; LoadAttribute fills it and GetAttributeValue reads from it.
		/// </summary>
		public Dictionary<Object, String> GroupNames = new Dictionary<Object, string>();

		public PrimaryWorkitemMomentAssetManager()
			: base() { }
	}
}
