/*
 * Adds a subscribe or an unsubscribe action to an asset's menu. Nothing is added when Message
 * assets are not visible, when the asset is deleted, when its type is not notifiable, or when its
 * oid has a moment. Whether the Message type is visible is checked once per instance and cached.
 * PrependMenu adds nothing, and NeededAttributes asks for no extra attributes.
 */
using System.Linq;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Gadgets {
    public class NotifyMenuExtender : IMenuExtender {
        private bool? _enabled;

        private bool Enabled {
            get {
                if (!_enabled.HasValue) {
                    _enabled = Global.Visibility.IsVisible(Global.MetaModel.GetAssetType("Message"));
                }
                return _enabled.Value;
            }
        }

        public void PrependMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {}

        public void ExtendMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {
            if(!Enabled) {
                return;
            }

            if(Helper.IsDeleted(asset)) {
                return;
            }

            if(!AssetSubscriptionHelper.NotifyableTypes.Contains(asset.AssetType)) {
                return;
            }

            if(asset.Oid.HasMoment) {
                return;
            }

            // An existing subscription for the oid token picks Unsubscribe. The label key ends
            // with the type token, so type token T gives "Link'SubscribeToAsset'T".
            if(AssetSubscriptionProcessor.HasSubscriptionForAsset(asset.Oid.Token)) {
                actionAggregator.AddAction(new UnsubscribeFromAssetAction(Global.Loc.Resolve("Link'UnsubscribeFromAsset'" + asset.AssetType.Token), true, false, asset.Oid));
            } else {
                actionAggregator.AddAction(new SubscribeToAssetAction(Global.Loc.Resolve("Link'SubscribeToAsset'" + asset.AssetType.Token), true, false, asset.Oid));
            }
        }

        public AttributeSelection NeededAttributes(IAssetType assetType) {
            return AttributeSelection.Empty;
        }
    }
}
