/*
 * Menu entry that removes the subscription to a theme.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeUnwatchAction : IActionItem {
        private ThemeActionMenuDto _dto;

        public ThemeUnwatchAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Needs visible Message assets and an existing subscription for the theme's OidToken;
            // the watch entry negates the second test.
            get { return Helper.ToAssetType("Message").IsVisible() && Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'Theme"; }
        }
    }
}
