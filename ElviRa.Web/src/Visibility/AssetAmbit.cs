/*
 * Turns an asset into a scope ambit: the attribute its asset type names as scope relation supplies
 * the scope oid, otherwise the null oid gives no scope.
 */
using System;

namespace ElviRa.Web.Visibility {
	public class AssetAmbit : ScopeAmbit {
		public AssetAmbit(Asset asset) : base(GetScopeFrom(asset)) {}
		static Oid GetScopeFrom(Asset asset) {
			var result = Oid.Null;
			var def = asset.AssetType.ScopeRelation;
			if(def != null) {
				var value = asset.GetAttribute(def);
				// A type that has a scope relation but an asset without its value throws rather
				// than falling back to no scope.
				if(value == null) {
					throw new ArgumentException("Cannot establish an Ambit for " + asset.Oid.Token + " - missing value for " + def.Token);
				}
				result = (Oid)value.Value;
			}
			return result;
		}
	}
}
