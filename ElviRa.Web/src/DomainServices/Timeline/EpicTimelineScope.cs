/*
 * Serialises one scope for the epic timeline as JSON, with camel-case property names set by
 * JsonProperty. EndDate may be null, while BeginDate always has a value. The lower-case isReadOnly
 * property is written as "isReadOnly".
 */
using System;
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices.Timeline
{
    public class EpicTimelineScope
    {
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }
        
        [JsonProperty("assetType")]
        public string AssetType { get; set; }
        
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }
        
        [JsonProperty("beginDate")]
        public DateTime BeginDate { get; set; }
        
        [JsonProperty("isClosed")]
        public bool IsClosed { get; set; }

        [JsonProperty("isReadOnly")]
        public bool isReadOnly{ get; set; }
    }
}
