/*
 * Menu entry that subscribes to a request.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class RequestWatchAction : IActionItem {
        private RequestActionMenuDto _dto;

        public RequestWatchAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Needs a non-template request, visible Message assets and no existing subscription
            // for the OidToken, so it shows exactly when the unwatch entry would not.
            get { return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible() && !Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'Request"; }
        }
    }
}
