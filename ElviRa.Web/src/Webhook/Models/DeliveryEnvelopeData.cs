/*
 * JSON payload of one delivery: the event messages under "events" and the base URL under
 * "baseUrl".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook.Models {
    public class DeliveryEnvelopeData {
        [JsonProperty("events")]
        public IEnumerable<WebhookMessage> EventMessages { get; set; }
        [JsonProperty("baseUrl")]
        public string BaseUrl { get; set; }
    }
}
