/*
 * Describes the Unsubscribe item of the retrospective menu, routed to the assetsubscription
 * handler.
 */
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveUnwatchAction : IActionItem, IMenuNode
    {
        private RetrospectiveActionMenuDto _dto;

        public RetrospectiveUnwatchAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Shown only when the Message asset type is visible and a subscription already exists
            // for OidToken; this is the negation of the watch item's subscription test, so when
            // both checks give the same result at most one of the two items appears. Both checks
            // run again on each read.
            get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled { get { return true; } }

        public string Href 
        { 
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag { get { return "Link'UnsubscribeFromAsset'Retrospective"; } }
    }
}
