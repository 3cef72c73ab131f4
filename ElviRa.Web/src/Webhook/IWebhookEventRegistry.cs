using System;
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    public interface IWebhookEventRegistry
    {
        /// <summary>
        /// Emitted by registry when webhook events have been saved to the underlying data store.
        /// </summary>
        event EventHandler<WebhookEventCommittedEventArgs> WebhookEventCommitted;

        /// <summary>
        /// Save webhook events to the underlying data store.
        /// </summary>
        void SaveEvents(IEnumerable<WebhookEvent> webhookEvents);
    }
}
