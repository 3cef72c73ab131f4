/*
 * Retrieval DTO for a Roadmap asset that maps its oid and its Name and Scope attributes. Only Name
 * has an explicit JSON name.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.Roadmapping {
    [AssetType("Roadmap")]
    public class Roadmap : DTO {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition]
        [JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition]
        public string Scope { get; set; }
    }
}
