/*
 * Body form of one event, as sent to subscribers inside DeliveryEnvelopeData. The constructor
 * copies event type, webhook id, sequence id, timestamp, target asset, changes, instigator and
 * snapshot from a WebhookEvent, and leaves out the subscription Guid, URL, authorization header
 * and secret. The copied members are references, so nested objects such as the changes and the
 * instigator are shared with the source event.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    public class WebhookMessage
    {
        public WebhookMessage(WebhookEvent webhookEvent)
        {
            EventType = webhookEvent.EventType;
            WebhookId = webhookEvent.WebhookId;
            SequenceId = webhookEvent.SequenceId;
            TimeStamp = webhookEvent.TimeStamp;
            TargetAsset = webhookEvent.TargetAsset;
            Changes = webhookEvent.Changes;
            Instigator = webhookEvent.Instigator;
            Snapshot = webhookEvent.Snapshot;
        }

        [JsonProperty("eventType")]
        public string EventType { get; set; }

        [JsonProperty("webhookId")]
        public string WebhookId { get; set; }

        [JsonProperty("sequenceId")]
        public int SequenceId { get; set; }

        [JsonProperty("timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("targetAsset")]
        public TargetAsset TargetAsset { get; set; }

        [JsonProperty("changes")]
        public IEnumerable<WebhookEventChange> Changes { get; set; }

        [JsonProperty("instigator")]
        public Instigator Instigator { get; set; }

        [JsonProperty("snapshot")]
        public object Snapshot { get; set; }

    }
}
