/*
 * Serializable snapshot of a subscription's latest webhook receipt, with its subscription Guid,
 * timestamp and retry count under camelCase JSON names.
 */
using System;
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook {
    public class WebhookStatus {
        [JsonProperty("subscriptionId")]
        public Guid SubscriptionGuid {
            get;
            set;
        }

        [JsonProperty("timestamp")]
        public DateTime TimeStamp {
            get;
            set;
        }

        [JsonProperty("retryCount")]
        public int RetryCount {
            get;
            set;
        }
    }
}
