/*
 * Stored form of a queued webhook event. WebhookEventRegistry writes the whole object as its
 * Payload column and reads it back for delivery. Besides the message content, it carries the
 * subscription Guid, URL, authorization header and secret, which BuildEnvelope uses for the
 * request and WebhookMessage leaves out of the body.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
    public class WebhookEvent
    {
        [JsonProperty("subscriptionId")]
        public Guid SubscriptionGuid { get; set; }

        [JsonProperty("url")]
        public String Url { get; set; }

        [JsonProperty("authorizationHeader")]
        public String AuthorizationHeader { get; set; }

        [JsonProperty("timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("eventType")]
        public string EventType { get; set; }

        [JsonProperty("webhookId")]
        public string WebhookId { get; set; }

        /// <summary>
        /// Orders events and drives mileposts: reads return ids greater than the last delivered
        /// one, in ascending order.
        /// </summary>
        [JsonProperty("sequenceId")]
        public int SequenceId { get; set; }

        [JsonProperty("targetAsset")]
        public TargetAsset TargetAsset { get; set; }

        [JsonProperty("changes")]
        public IEnumerable<WebhookEventChange> Changes { get; set; }

        [JsonProperty("instigator")]
        public Instigator Instigator { get; set; }

        [JsonProperty("snapshot")]
        public object Snapshot { get; set; }

        [JsonProperty("secret")]
        public string Secret { get; set; }
    }
}
