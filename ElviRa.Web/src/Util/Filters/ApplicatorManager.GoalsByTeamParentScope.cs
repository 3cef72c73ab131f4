/*
 * Supplies the GoalsByTeam parent-scope applicator for release scheduling. It wraps a resolver
 * built from the filter metadata and a parameterless modifier in a DefaultApplicator.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_GoalsByTeam_ParentScope - Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/ParentScope
        /// <summary>
        /// The attribute string equals the region path, and with slashes turned into underscores it
        /// equals the method name, so keep all three in step when renaming.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/ParentScope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_GoalsByTeam_ParentScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.ParentScope(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.ParentScope()
            );
        }
        #endregion
    }
}
