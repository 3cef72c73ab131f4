/*
 * Paging request and response shapes for listing webhook subscriptions. PageStart is a page index,
 * not an item offset. PagedResults serializes Results and keeps the full Subscriptions list out of
 * the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ElviRa.Web.Webhook {
    public class Page {
        public int pageSize { set; get; }
        public int pageStart { set; get; }
    }

    public class PagedResults {
        public PagedResults() {
            // Fixed value emitted as "_type" in every response.
            Type = "WebhookSubscription";
        }

        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { set; get; }

        [JsonProperty("pageStart")]
        public int PageStart { set; get; }

        [JsonProperty("_type")]
        public string Type { get; set; }

        [JsonIgnore]
        public IEnumerable<WebhookSubscription> Subscriptions { get; set; }

        [JsonProperty("results")]
        public IEnumerable<UserFacingWebhookSubscription> Results { get; set; }
    }
}
