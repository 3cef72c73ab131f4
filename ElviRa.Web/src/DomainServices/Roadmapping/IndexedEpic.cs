/*
 * JSON shape that pairs an epic's oid token with its integer rank.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices.Roadmapping {
    public class IndexedEpic {
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [JsonProperty("rank")]
        public int Rank { get; set; }
    }
}
