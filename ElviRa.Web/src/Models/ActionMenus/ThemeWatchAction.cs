/*
 * Menu entry that subscribes to a theme.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeWatchAction : IActionItem {
        private ThemeActionMenuDto _dto;

        public ThemeWatchAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Shows exactly when Message assets are visible and no subscription for the OidToken
            // exists yet.
            get { return Helper.ToAssetType("Message").IsVisible() && !Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'Theme"; }
        }
    }
}
