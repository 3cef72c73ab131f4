using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    /// <summary>
    /// Provides the asset types for which webhook subscriptions are notified.
    /// </summary>
    public interface IProvideEnabledWebhookAssetTypes
    {
        /// <summary>
        /// Events for asset types missing from this list are not sent to any webhook subscription.
        /// </summary>
        IEnumerable<IAssetType> EnabledWebhookAssetTypes { get; }
    }
}
