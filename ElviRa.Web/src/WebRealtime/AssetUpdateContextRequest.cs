/*
 * A deserialized realtime registration: a scope id, context oids and the event types to match,
 * bound by JSON property names.
 */
using Newtonsoft.Json;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime {
    public class AssetUpdateContextRequest {
        
        [JsonProperty("scopeId")]
        public string ScopeId { get; set; }

        [JsonProperty("contextOids")]
        public string[] ContextOids { get; set; }

        [JsonProperty("eventTypes")] 
        public System.Collections.Generic.List<EventType> EventTypes { get; set; }
    }
}
