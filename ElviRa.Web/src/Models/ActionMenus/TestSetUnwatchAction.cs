/*
 * Menu item that removes the existing subscription to a test set.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetUnwatchAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetUnwatchAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Visible when the Message asset type is visible and a subscription exists for this
        /// OidToken. The watch item requires the opposite, so at most one of the two shows. Once
        /// visible, it is always enabled.
        /// </summary>
        public bool Visible { get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); } }
        public bool Enabled { get { return true; } }

        public string Href
        {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag
        {
            get { return "Link'UnsubscribeFromAsset'TestSet"; }
        }
    }
}
