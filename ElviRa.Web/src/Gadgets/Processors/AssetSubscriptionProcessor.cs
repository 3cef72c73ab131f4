/*
 * Handles the "AssetSubscription" parameter. It reads an Action and an Oid token from the posted
 * dictionary, then subscribes to or unsubscribes from that asset through an
 * IAssetSubscriptionStore resolved from the service locator. A static helper asks the same store
 * whether a subscription exists for a given token.
 */
using System;
using System.Collections;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets.Processors
{
    public class AssetSubscriptionProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "AssetSubscription"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary) obj;

            var subsStore = Locator.Resolve<IAssetSubscriptionStore>();
            // Any Action other than Subscribe or Unsubscribe falls through the switch, so the
            // store is never called.
            switch((string) data["Action"])
            {
                case "Subscribe":
                    subsStore.SubscribeToAsset((string) data["Oid"]);
                    break;
                case "Unsubscribe":
                    subsStore.UnsubscribeFromAsset((string) data["Oid"]);
                    break;
            }
        }

        public static bool HasSubscriptionForAsset(string assetOidToken)
        {
            var subsStore = Locator.Resolve<IAssetSubscriptionStore>();

            return subsStore.HasSubscriptionForAsset(assetOidToken);
        }
    }
}
