/*
 * Menu item that subscribes to a test set through the assetsubscription scheme.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetWatchAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetWatchAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Needs a visible Message asset type and no subscription for this OidToken.
        /// HasSubscriptionForAsset is called on every read of Visible rather than cached.
        /// </summary>
        public bool Visible { get { return Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }
        public bool Enabled { get { return true; } }

        public string Href
        {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag
        {
            get { return "Link'SubscribeToAsset'TestSet"; }
        }
    }
}
