/*
 * One group that a board item belongs to. GroupByMappingDataSource sets only OidToken and Name,
 * and Schemes and Teams are excluded from JSON.
 */
using System.Collections;
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    public class GroupByItem
    {
        public string OidToken { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Relation { get; set; }

        [JsonIgnore]
        public IList Schemes { get; set; }

        [JsonIgnore]
        public IList Teams { get; set; }
    }
}
