/*
 * Offers unsubscribing from a goal. It is shown only when the Message asset type is visible and a
 * subscription already exists for the goal's OidToken. GoalWatchAction uses the negated
 * subscription check, so at most one of the pair appears.
 */
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalUnwatchAction : IActionItem
    {
        private GoalActionMenuDto _dto;

        public GoalUnwatchAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return VisibilityExtensions.IsVisible(Helper.ToAssetType("Message")) && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "assetsubscription:Unsubscribe"; } }

        public string Tag { get { return "Link'UnsubscribeFromAsset'Goal"; } }
    }
}
