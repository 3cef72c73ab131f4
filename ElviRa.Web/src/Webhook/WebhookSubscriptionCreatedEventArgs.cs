/*
 * Event data for a created subscription, carrying only its Guid, which is read at construction.
 */
using System;

namespace ElviRa.Web.Webhook {
    public class WebhookSubscriptionCreatedEventArgs : EventArgs {
        public WebhookSubscriptionCreatedEventArgs(WebhookSubscription subscription) {
			SubscriptionGuid = subscription.Guid;
        }

        public Guid SubscriptionGuid { get; private set; }
    }
}
