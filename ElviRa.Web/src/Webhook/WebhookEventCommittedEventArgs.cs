/*
 * Event data for WebhookEventCommitted, naming the subscription whose events were just saved.
 * SaveEvents raises it once for each distinct subscription.
 */
using System;

namespace ElviRa.Web.Webhook
{
    public class WebhookEventCommittedEventArgs : EventArgs
    {
        public WebhookEventCommittedEventArgs(Guid subscriptionGuid)
        {
            SubscriptionGuid = subscriptionGuid;
        }

        public Guid SubscriptionGuid { get; private set; }
    }
}
