/*
 * Stores WebhookSubscription records, letting callers look them up, persist, remove or disable
 * them, and announces creation through an event.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    public interface IWebhookSubscriptionRegistry
    {
        /// <summary>
        /// Emitted by registry when a webhook subscription is created.
        /// </summary>
        event EventHandler<WebhookSubscriptionCreatedEventArgs> WebhookSubscriptionCreated;

        /// <summary>
        /// Looks up a single subscription by Guid; the overload below takes no key and returns a
        /// sequence.
        /// </summary>
        WebhookSubscription Get(Guid subscriptionGuid);
        IEnumerable<WebhookSubscription> Get();
        IEnumerable<WebhookSubscription> EnabledSubscriptions { get; }
        void Save(WebhookSubscription subscription);
        void Delete(Guid subscriptionGuid);
        void DeleteAll();
        void Disable(Guid subscriptionGuid);
        /// <summary>
        /// A public member named after the WebhookSubscriptionCreated event above, taking the newly
        /// created subscription.
        /// </summary>
        void OnWebhookSubscriptionCreated(WebhookSubscription subscription);

    }
}
