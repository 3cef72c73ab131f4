/*
 * Offers subscribing to a goal. It is shown only when the Message asset type is visible and no
 * subscription exists yet for the goal's OidToken.
 */
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalWatchAction : IActionItem
    {
        private GoalActionMenuDto _dto;

        public GoalWatchAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Both checks run every time Visible is read. The &amp;&amp; skips the subscription lookup
        /// entirely when the Message asset type is not visible.
        /// </summary>
        public bool Visible { get { return VisibilityExtensions.IsVisible(Helper.ToAssetType("Message")) && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "assetsubscription:Subscribe"; } }

        public string Tag
        {
            get
            {
                return "Link'SubscribeToAsset'Goal";
            }
        }
    }
}
