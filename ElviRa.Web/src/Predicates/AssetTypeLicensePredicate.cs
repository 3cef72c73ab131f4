/*
 * Passes only when every asset type named in the "AssetTypes" setting is visible under the global
 * visibility rules. An empty selection passes.
 */
namespace ElviRa.Web.Predicates {
	public class AssetTypeLicensePredicate:Predicate {
		private AssetTypeSelection _selection;
		/// <summary>
		/// Built from the configuration on first read and reused for later evaluations.
		/// </summary>
		private AssetTypeSelection TypeSelection {
			get {
				if(_selection != null) {
					return _selection;
				}

				_selection = new AssetTypeSelection(this.Config["AssetTypes"].Value,Global.MetaModel);
				return _selection;
			}
		}

		public override bool Evaluate() {
			foreach(IAssetType assettype in TypeSelection) {
				if(!Global.Visibility.IsVisible(assettype)) {
					return false;
				}
			}

			return true;
		}
	} // end of public class AssetTypeLicensePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
