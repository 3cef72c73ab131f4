/*
 * Receives each metastream event meant for realtime clients. ProcessEvent records how many minutes
 * the event lags behind now and selects the registered update contexts for the event's project. It
 * narrows each context's event types to those matching this event and hands every context to the
 * asset event builder, which queries and sends the payloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.EventTracing;
using ElviRa.EventStore.MetaStream;
using ElviRa.Utility.Extensions;


namespace ElviRa.Web.WebRealtime {
    public class RealtimeEventPublisher {
        private readonly IAssetEventHandlerRegistry _subscriptionRegistry;
        private readonly MetaStreamSubscriptionEventSource _log;
        private readonly IBuildAssetEvents _assetEventBuilder;

        public RealtimeEventPublisher(IAssetEventHandlerRegistry subscriptionRegistry, MetaStreamSubscriptionEventSource eventSource, IBuildAssetEvents assetEventBuilder) {
            _subscriptionRegistry = subscriptionRegistry;
            _log = eventSource;
            _assetEventBuilder = assetEventBuilder;
        }
        public void ProcessEvent(MetaEvent ev) {
            var lag = (DateTime.UtcNow - ev.Body.Timestamp).TotalMinutes;
            _log.EventProcessed(lag);
            var updateContexts = Match(ev);

            foreach (var updateContext in updateContexts) {
               // Contexts left with no matching event types are still passed on, and the builder
               // then has nothing to send for them.
               _assetEventBuilder.NotifyEventHandlers(ev, updateContext);
            }

        }

        private IEnumerable<AssetUpdateContext> Match(MetaEvent metaEvent) {
            // An event with a prior state counts as AssetChanged and one without as AssetCreated;
            // an event type must name the same string to match.
            var metaEventType = metaEvent.Body.HasPrior ? "AssetChanged" : "AssetCreated";
            var relevantAssetUpdateContexts = GetRelevantAssetUpdateContexts(metaEvent.Headers.Project);
            return relevantAssetUpdateContexts
                .Select(assetUpdateContext => {
                    var relevantEventTypes = assetUpdateContext.EventTypes
                        .Where(eventType => eventType.Type == metaEventType)
                        .Where(eventType => Helper.ToAssetType(eventType.From).ConcreteAssetTypes.Contains(Helper.ToAssetType(metaEvent.Body.AssetType)))
                        .Where(eventType => eventType.Attributes.IsEmpty() || eventType.Attributes.Any(attributeToken => metaEvent.Body.Changes.Any(changedAttribute => changedAttribute.Name == attributeToken)));
                    var eventConnections = assetUpdateContext.EventConnections;
                    return new AssetUpdateContext {EventTypes = relevantEventTypes, EventConnections = eventConnections};
                });
        }

        private List<AssetUpdateContext> GetRelevantAssetUpdateContexts(string projectScope) {
            var relevantContext = new List<AssetUpdateContext>();
            // A project header of the literal "NULL" selects every registered context; any other
            // value selects only that project's context, if one exists.
            if (projectScope == "NULL") {
              relevantContext.AddRange(_subscriptionRegistry.GetRealtimeEventContexts());
            } else {
              var context = _subscriptionRegistry.GetRealtimeEventContext(projectScope);
                if (context != null) {
                  relevantContext.Add(context);
                }
            }
            return relevantContext;
        }
    }
}
