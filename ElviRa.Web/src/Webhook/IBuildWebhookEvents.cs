using System.Collections.Generic;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.Webhook
{
    public interface IBuildWebhookEvents
    {
        /// <param name="eventTypeSubscriptions">We ask for subscriptions because it is possible to have more than one subscription for the same event type.</param>
        IEnumerable<WebhookEvent> BuildWebhookEvents(MetaEvent metaEvent, IEnumerable<EventTypeSubscription> eventTypeSubscriptions);
    }
}
