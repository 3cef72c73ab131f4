/*
 * Turns meta-stream events into stored webhook events for a catch-up subscription. The milepost
 * records the stream revision of the last handled event, and GetPendingEvents reads the next batch
 * of at most MaxCount events after it. ProcessEvent handles each event: it reports how late the
 * event is, matches it against the enabled subscriptions from the registry, hands the matches to
 * the webhook event builder and saves what the builder returns. Matching is deferred LINQ, so its
 * work runs only when the builder and the event registry enumerate the results.
 */
using ElviRa.EventStore;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.Webhook {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Utility.Extensions;
    using EventLogSources = global::ElviRa.EventTracing.MetaStreamSubscriptionEventSource;

    public partial class MatcherSubscription : ISyncCatchupSubscription<MetaEvent, MatcherSubscription.Milepost>
    {
        /// <summary>
        /// Batch size for each read of pending events from the meta stream.
        /// </summary>
        private const int MaxCount = 50;
        private readonly IWebhookEventRegistry _webhookEventRegistry;
        private readonly MetaStreamService _metaStreamService;
        private readonly IWebhookSubscriptionRegistry _subscriptionRegistry;
        private readonly EventLogSources _log;
        private readonly IBuildWebhookEvents _webhookEventBuilder;

        public string Name => "MatcherSubscription";

        public MatcherSubscription(IWebhookEventRegistry webhookEventRegistry, MetaStreamService metaStreamService, IWebhookSubscriptionRegistry subscriptionRegistry, EventLogSources eventSource, IBuildWebhookEvents webhookEventBuilder) {
            _webhookEventRegistry = webhookEventRegistry;
            _metaStreamService = metaStreamService;
            _subscriptionRegistry = subscriptionRegistry;
            _log = eventSource;
            _webhookEventBuilder = webhookEventBuilder;
        }

        public Milepost GetInitialMilepost() {
            // null mileposts - when there is nothing in state mark
            // tells this subscriber to process all vsuite events
            return null;
        }

        public Milepost GetNewMilepost(MetaEvent ev) {
            // Stores the event's stream revision; GetPendingEvents later asks the meta stream for
            // events after it.
            return new Milepost { MaxSequence = ev.StreamRevision };
        }

        public void ProcessEvent(MetaEvent ev) {
            // Minutes between the event body's timestamp and now, reported through the event
            // source as processing lag.
            var eventDelayInMinutes = (DateTime.UtcNow - ev.Body.Timestamp).TotalMinutes;
            _log.EventProcessed(eventDelayInMinutes);

            var subscriptions = _subscriptionRegistry.EnabledSubscriptions;

            var eventTypeSubscriptions = Match(ev, subscriptions);
            var webhookEvents = _webhookEventBuilder.BuildWebhookEvents(ev, eventTypeSubscriptions);

            _webhookEventRegistry.SaveEvents(webhookEvents);
        }

        public class Milepost {
            public int MaxSequence { get; set; }
        }

        public IEnumerable<MetaEvent> GetPendingEvents(Milepost mileposts) {
            return GetPendingEvents(mileposts.MaxSequence);
        }

        private IEnumerable<MetaEvent> GetPendingEvents(int startSeq) {
            return _metaStreamService.GetEventsAfter(startSeq, MaxCount);
        }

        private static IEnumerable<EventTypeSubscription> Match(MetaEvent metaEvent, IEnumerable<WebhookSubscription> subscriptions)
        {
            // An event whose body has a prior version counts as a change, and any other as a
            // creation; these strings are compared with EventType.Type.
            var eventTypeType = metaEvent.Body.HasPrior ? "AssetChanged" : "AssetCreated";
            var assetType = metaEvent.Body.AssetType;
            var changed = metaEvent.Body.Changes.Select(change => change.Name);

            // One pair is produced for each event type of a subscription that fires, so a
            // subscription with two matching event types yields two pairs and later two webhook
            // events.
            var eventTypeSubscriptions = subscriptions.SelectMany(subscription => subscription.EventTypes
                .Where(eventType => IsTriggered(eventType, eventTypeType, assetType, changed))
                .Select(eventType => new EventTypeSubscription
                {
                    eventType = eventType,
                    subscription = subscription
                })
            );
            return eventTypeSubscriptions;
        }

        /// <summary>
        /// The event type must match, the event's asset type must be one of the concrete types of
        /// the subscribed type, and, when trigger attributes are listed, one of them must have changed.
        /// </summary>
        private static bool IsTriggered(EventType eventType, string eventTypeType, string assetType, IEnumerable<string> changed)
        {
            // Example: creating an asset of type X with a change to Name fires an event type with
            // Type "AssetCreated" whose From covers X and whose Attributes are empty or include
            // Name, but not one that lists only Status.
            return eventType.Type == eventTypeType
                && Helper.ToAssetType(eventType.From).ConcreteAssetTypes.Contains(Helper.ToAssetType(assetType))
                && (eventType.Attributes.IsEmpty() || eventType.Attributes.Any(changed.Contains));
        }
    }
}
