/*
 * Supplies rollup-state support for asset types that define a RollupState attribute. It adds the
 * attribute to queries and produces CSS classes for the value and for an indicator. For types
 * without the attribute, each method returns null or does nothing.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
    public class RollupStateService : IRollupStateService {
        private const string RollupStateAttribute = "RollupState";

        public RollupStateService() {
        }

        public bool HasRollupState(IAssetType assetType) {
            IAttributeDefinition attrDef;
            return assetType.TryGetAttributeDefinition(RollupStateAttribute, out attrDef);
        }

        public void QueryStateIfAvailable(IQuery2 query) {
            if (HasRollupState(query.AssetType)) {
                query.Select(RollupStateAttribute);
            }
        }

        public string GetValueCssClass(Asset asset) {
            if (HasRollupState(asset.AssetType)) {
                // An asset with a null oid is treated as "future"; otherwise the stored value is
                // lowercased, giving "rollup-status rollup-status-done" for a value "Done".
                var rollupState = asset.Oid.IsNull ? "future" : asset.GetAttributeValue(RollupStateAttribute).ToString().ToLowerInvariant();
                return string.Format("{0} {0}-{1}", "rollup-status", rollupState);
            }

            return null;
        }

        public string GetIndicatorCssClass(IAssetType assetType) {
            return HasRollupState(assetType) ? "has-rollup-state" : null;
        }
    }
}
