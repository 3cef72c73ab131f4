/*
 * Adds the epic's team relation to the scope-based epic shape. It also adds a second descendant
 * set, using the same filter keyed on Team instead of Scope.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Epic")]
    public class ReleaseSchedulingMovingWorkitemsWithTeams : ReleaseSchedulingMovingWorkitems
    {
        [Relation("Team", typeof(ReleaseSchedulingTeam))]
        public IEnumerable<ReleaseSchedulingTeam> Team { get; set; }

        [Relation("SubsAndDown[Team.Workitems!=$;AssetState!='Closed']", typeof(ReleaseSchedulingWorkitem))]
        public IEnumerable<ReleaseSchedulingWorkitem> OrphanedSubsByTeam { get; set; }
    }
}
