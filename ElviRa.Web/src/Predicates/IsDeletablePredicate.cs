/*
 * Reads the deletable flag of the argument asset. Through NeededAttributes, it also tells callers
 * which attribute to load for the configured "AssetType".
 */
namespace ElviRa.Web.Predicates {
	public class IsDeletablePredicate:Predicate {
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
					if(AssetType.ReadOnlyAttribute != null) {
						_neededattributes.Add(AssetType.DeletableAttribute);
					}
				}
				return _neededattributes;
			}
		}

		/// <summary>
		/// Uses the argument asset's own type rather than the configured one, and casts the stored
		/// attribute value to bool.
		/// </summary>
		public override bool Evaluate(PredicateArguments args) {
			return (args.Asset.AssetType.ReadOnlyAttribute != null)
				? (bool) args.Asset.GetAttribute(args.Asset.AssetType.DeletableAttribute).Value
				: false;
		}
	} // end of public class IsDeletablePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
