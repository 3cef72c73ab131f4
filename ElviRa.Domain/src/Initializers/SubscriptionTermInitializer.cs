/*
 * Links a new SubscriptionTerm to its Subscription when it is created under one. Any other or null
 * context returns false, and errors are rewrapped as a DataException.
 */
using System;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	/// <summary>
	/// Initializes a subscription term with the subscription it is created for.
	/// </summary>
	public class SubscriptionTermInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {

			try {
				var subscriptionType = meta.GetAssetType("Subscription");
				if (context != null && context != Oid.Null && context.AssetType.Is(subscriptionType)) {
					var subscriptionAttribute = meta.GetAttributeDefinition("SubscriptionTerm.Subscription");
					// The link is written through SetCalculatedAttribute rather than
					// SetAttributeValue, unlike the other initializers here.
					asset.SetCalculatedAttribute(subscriptionAttribute, context);
					return true;
				}
				return false;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize SubscriptionTerm.", ex);
			}
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}
	}
}
