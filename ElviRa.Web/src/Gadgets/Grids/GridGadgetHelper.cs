/*
 * Answers two per-asset grid questions: whether the asset must be filled in at close, and whether
 * quick close is offered, which holds for every asset type except TestSet.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Gadgets.Grids {
    public static class GridGadgetHelper {
        public static bool IsRequiredAtClose(ElviRa.Asset asset) {
            if (!ServiceLocator.Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled) {
                return false;
            }

            var attributeDefinition = Helper.RequiredAtCloseAttribute(asset.AssetType);

            if (attributeDefinition == null) {
                return false;
            }
            
            // Reached only when the toggle is on and the asset type defines the attribute; the
            // stored value is cast straight to bool.
            return (bool) asset.GetAttributeValue(attributeDefinition);
        }

        public static bool IsQuickCloseEnabled(ElviRa.Asset asset) {
            return asset.AssetType.Token != "TestSet";
        }
    }
}
