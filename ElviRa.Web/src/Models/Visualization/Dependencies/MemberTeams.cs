/*
 * Loads a workitem's teams through the Team relation as TeamForFiltering entries.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("Workitem")]
    public class MemberTeams : DTO
    {
        [Relation("Team", typeof(TeamForFiltering))]
        public IList<TeamForFiltering> Teams { get; set; }
    }
}
