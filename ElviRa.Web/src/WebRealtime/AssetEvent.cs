/*
 * The JSON payload pushed to realtime connections for one asset change, with camelCase names set
 * by JsonProperty. Changes is filtered per event type, and Snapshot holds the queried asset
 * fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime {
    public class AssetEvent {
        [JsonProperty("timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("eventType")]
        public string EventType { get; set; }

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
        
    }
}
