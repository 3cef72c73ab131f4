/*
 * Builds the Team filter applicator under IterationCommon from the team resolver and the context
 * Team modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_Iteration_Team - Planning/IterationCommon/Team
        [ApplicatorName("Planning/IterationCommon/Team")]
        internal static IFilterApplicator Planning_IterationCommon_Team(IFilterMeta filterMeta) {
            // The resolver is taken from TeamCommon, not IterationCommon, so this path follows
            // whatever the TeamCommon team resolver returns.
            return new DefaultApplicator(
                ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
                ModifierManager.Common.Context.Team()
            );
        }
        #endregion
    }
}
