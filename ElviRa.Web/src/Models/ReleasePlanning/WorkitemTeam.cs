/*
 * Team shape giving the team's name and its inherited OID token under a public name.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Team")]
    public class WorkitemTeam : DTO
    {
        public string AssetOidToken { get { return OidToken; } }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
