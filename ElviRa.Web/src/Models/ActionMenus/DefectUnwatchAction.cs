/*
 * Menu item that removes the existing subscription to the defect through the assetsubscription
 * scheme.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectUnwatchAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectUnwatchAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Shown only for non-templates when the Message asset type is visible and a subscription
        /// exists for this OidToken. DefectWatchAction tests the same subscription negated, so when
        /// the other conditions hold, exactly one of the pair appears.
        /// </summary>
        public bool Visible { get { return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }
        public bool Enabled { get { return true; } }

        public string Href
        {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag
        {
            get { return "Link'UnsubscribeFromAsset'Defect"; }
        }
    }
}
