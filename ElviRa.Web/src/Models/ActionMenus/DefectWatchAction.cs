/*
 * Menu item that subscribes to the defect through the assetsubscription scheme.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectWatchAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectWatchAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Mirror of the unwatch item: it applies the same template and Message-visibility tests
        /// but requires that no subscription exists for the OidToken. Once visible, it is always
        /// enabled.
        /// </summary>
        public bool Visible { get { return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }
        public bool Enabled { get { return true; } }

        public string Href
        {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag
        {
            get { return "Link'SubscribeToAsset'Defect"; }
        }
    }
}
