/*
 * Decides whether an asset should be shown as effectively closed and supplies the CSS class for
 * that look. QueryStateIfPossiblyAvailable adds the effective-state attributes to queries on a
 * fixed set of asset types. GetStateValueCssClass can then read that value from the returned
 * asset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ElviRa.Web.DomainServices {
    public class EffectiveAssetStateService : IEffectiveAssetStateService {
        private readonly ICollection<IAssetType> _effectedTypes;

        private const string EffectiveAssetStateAttribute = "EffectiveAssetState";

        public EffectiveAssetStateService() {
            _effectedTypes = new Collection<IAssetType> {
                Helper.ToAssetType("BaseAsset"),
                Helper.ToAssetType("Workitem"),
                Helper.ToAssetType("PrimaryWorkitem"),
                Helper.ToAssetType("Epic"),
                Helper.ToAssetType("Story"),
                Helper.ToAssetType("Defect"),
                Helper.ToAssetType("TestSet")
            };
        }

        /// <summary>
        /// Types outside the list leave the query unchanged. For listed types, both the
        /// PrimaryWorkitem and Epic variants of the attribute are selected.
        /// </summary>
        public void QueryStateIfPossiblyAvailable(IQuery2 query) {
            if (!_effectedTypes.Contains(query.AssetType)) {
                return;
            }

            query.Selection.Add(Helper.ToAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"));
            query.Selection.Add(Helper.ToAttributeDefinition("Epic.EffectiveAssetState"));
        }

        public string GetStateValueCssClass(IGetAttributeBag asset) {
            if (!IsEffectivelyComplete(asset)) {
                return null;
            }

            return "effective-asset-state-closed";
        }

        private static bool IsEffectivelyComplete(IGetAttributeBag asset) {
            object effectiveAssetState;
            // All four conditions must hold: the type defines the attribute, the asset is not new,
            // the value is present and it equals AssetState.Closed. Any failure yields false, so
            // GetStateValueCssClass returns null.
            if (!HasEffectiveAssetState(asset.AssetType) || asset.IsNewAsset 
                || !asset.TryGetAttributeValue(EffectiveAssetStateAttribute, out effectiveAssetState) || !effectiveAssetState.Equals(AssetState.Closed)
            ) {
                return false;
            }

            return true;
        }

        private static bool HasEffectiveAssetState(IAssetType assetType) {
            IAttributeDefinition attrDef;
            return assetType.TryGetAttributeDefinition(EffectiveAssetStateAttribute, out attrDef);
        }
    }
}
