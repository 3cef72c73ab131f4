/*
 * One attribute change as serialized in a webhook payload, with the verb written as its enum name.
 * By Json.NET's ShouldSerialize convention, "old" is written only when Act holds ChangeVerb's
 * default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.Webhook {
    public class WebhookEventChange {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("old")]
        public string Old { get; set; }

        [JsonProperty("new")]
        public string New { get; set; }

        [JsonProperty("act")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChangeVerb Act { get; set; }

        public bool ShouldSerializeOld() {
            return Act == default(ChangeVerb);
        }
    }
}
