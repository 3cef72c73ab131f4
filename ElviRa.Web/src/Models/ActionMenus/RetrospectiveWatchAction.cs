/*
 * Describes the Subscribe item of the retrospective menu, routed to the assetsubscription handler.
 */
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveWatchAction : IActionItem, IMenuNode
    {
        private RetrospectiveActionMenuDto _dto;

        public RetrospectiveWatchAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Shown when Message is visible and no subscription exists for OidToken; when Message
            // is not visible, neither the watch nor the unwatch item appears.
            get { return Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled { get { return true; } }

        public string Href
        {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag { get { return "Link'SubscribeToAsset'Retrospective"; } }
    }
}
