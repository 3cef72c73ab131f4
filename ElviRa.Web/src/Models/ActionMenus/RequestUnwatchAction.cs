/*
 * Menu entry that removes the subscription to a request.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class RequestUnwatchAction : IActionItem {
        private RequestActionMenuDto _dto;

        public RequestUnwatchAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Shown only when the request is not a template, Message assets are visible, and a
            // subscription for its OidToken exists. The watch entry tests the same clauses with
            // the last one negated.
            get { return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible() && Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'Request"; }
        }
    }
}
