/*
 * Builds the applicator for the GoalsByTeam team filter in release scheduling, combining a team
 * resolver fed by the filter metadata with the matching team modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_GoalsByTeam_Team - Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/Team
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/Team")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_GoalsByTeam_Team(IFilterMeta filterMeta) {
            // The resolver comes first and the modifier second in the constructor, the same order
            // used by every DefaultApplicator built in this class.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.Team(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.Team()
            );
        }
        #endregion
    }
}
