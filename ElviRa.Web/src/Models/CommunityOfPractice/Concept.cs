/*
 * Represents a concept as JSON with its name and a read-only oidToken value copied from OidToken
 * on each read.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.CommunityOfPractice {
    [AssetType("Concept")]
    public class Concept : Label {
        [JsonProperty("oidToken")]
        public string Oid { get { return OidToken; } }
        
        [AttributeDefinition("Name")]
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
