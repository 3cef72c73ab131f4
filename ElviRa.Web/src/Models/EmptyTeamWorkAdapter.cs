/*
 * Maps the Team asset type to a DTO that exposes only its Name attribute.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Team")]
    public class EmptyTeamWorkAdapter : DTO
    {
        [AttributeDefinition()]
        public string Name { get; set; }
    }
}
