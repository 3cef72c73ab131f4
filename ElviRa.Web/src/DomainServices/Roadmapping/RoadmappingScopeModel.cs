/*
 * Retrieval DTO for a Scope shown on a roadmap. It is serialized with its begin and end dates,
 * name, closed flag, and detail and hover URLs built by a resolver from the service locator.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.Roadmapping {
    [AssetType("Scope")]
    public class RoadmappingScopeModel : DTO {
        /// <summary>
        /// The resolver from the service locator is used by DetailsUrl and HoverUrl.
        /// </summary>
        public RoadmappingScopeModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }
        
        [AttributeDefinition]
        [JsonProperty("beginDate")]
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// Raw EndDate from retrieval. Its getter is private and it is kept out of JSON, so it
        /// reaches the client only through EndDate.
        /// </summary>
        [JsonIgnore]
        [AttributeDefinition("EndDate")]
        public DateTime? MetaEndDate { private get; set; }
        
        [JsonProperty("endDate")]
        public DateTime? EndDate {
            // Reports one day before the stored end date, so a stored end on day 11 is sent as day
            // 10. A null end stays null.
            get { return (MetaEndDate == null) ? MetaEndDate : MetaEndDate.Value.AddDays(-1.0); }
        }

        [AttributeDefinition]
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("detailsUrl")]
        public string DetailsUrl { get { return _urlResolver.DetailPath(OidToken); } }

        [JsonProperty("hoverUrl")]
        public string HoverUrl { get { return _urlResolver.HoverPath(OidToken); } }

        [JsonProperty("isClosed")]
        [AttributeDefinition("IsClosed")]
        public bool AssetIsClosed { get; set; }

        private readonly IUrlResolver _urlResolver;
    }
}
