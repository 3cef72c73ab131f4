/*
 * Maps a Team asset's name for filter lists; id mirrors the inherited OidToken.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("Team")]
    public class TeamForFiltering : DTO
    {
        public string id
        {
            get { return OidToken; }
        }

        [AttributeDefinition(new[] { "Name" })]
        public string Name { get; set; }
    }
}
