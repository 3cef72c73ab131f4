/*
 * Maps an EpicCategory asset's name for filter lists; id mirrors the inherited OidToken.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("EpicCategory")]
    public class EpicCategoryForFiltering : DTO
    {
        public string id
        {
            get { return OidToken; }
        }

        [AttributeDefinition(new[] { "Name" })]
        public string Name { get; set; }
    }
}
