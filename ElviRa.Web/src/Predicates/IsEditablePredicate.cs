/*
 * Passes when the argument asset is not marked read-only. Through NeededAttributes, it tells
 * callers to load the read-only attribute of the configured "AssetType".
 */
namespace ElviRa.Web.Predicates {
	public class IsEditablePredicate:Predicate {
		private IAssetType _assettype;
		private IAssetType AssetType {
			get {
				if(_assettype == null) {
					_assettype = Global.MetaModel.GetAssetType(this.Config["AssetType"].Value);
				}
				return _assettype;
			}
		}

		private AttributeSelection _neededattributes;
		public override AttributeSelection NeededAttributes {
			get {
				if(_neededattributes == null) {
					_neededattributes = new AttributeSelection();
					// Types without a read-only attribute need nothing loaded.
					if(AssetType.ReadOnlyAttribute != null) {
						_neededattributes.Add(AssetType.ReadOnlyAttribute);
					}
				}
				return _neededattributes;
			}
		}

		/// <summary>
		/// Uses the argument asset's own type. If that type has no read-only attribute, the asset
		/// counts as not editable; otherwise the stored flag is cast to bool and negated.
		/// </summary>
		public override bool Evaluate(PredicateArguments args) {
			return (args.Asset.AssetType.ReadOnlyAttribute != null)
				? !(bool) args.Asset.GetAttribute(args.Asset.AssetType.ReadOnlyAttribute).Value
				: false;
		}
	} // end of public class IsEditablePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
