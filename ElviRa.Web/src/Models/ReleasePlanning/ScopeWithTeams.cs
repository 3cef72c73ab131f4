/*
 * Scope shape listing the teams of its workitems that are not Dead and have a team. It also sums
 * business value over goals that have no team; the planned sum further leaves out stretch goals.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class ScopeWithTeams : DTO
    {
        /// <summary>
        /// Exposes the inherited OidToken under a public name.
        /// </summary>
        public string AssetOidToken { get { return OidToken; } }

        [Relation("Workitems[AssetState!='Dead';Team].Team", typeof(WorkitemTeam))]
        public IEnumerable<WorkitemTeam> Teams { get; set; }

        [AttributeDefinition("Goals[Team='NULL';Stretch='False'].PlannedBusinessValue.@Sum")]
        public double? PlannedBusinessValue { get; set; }

        [AttributeDefinition("Goals[Team='NULL'].AssessedBusinessValue.@Sum")]
        public double? AssessedBusinessValue { get; set; }
    }
}
