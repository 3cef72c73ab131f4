/*
 * Carries one group-by choice to and from JSON, with camel-case property names set by the
 * attributes; Order is held as a string.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices {
    public class GroupByItem {

        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }

        [JsonProperty("existsInScope")]
        public bool ExistsInScope { get; set; }
    }
}
