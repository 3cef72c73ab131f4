/*
 * Adds to the partial ApplicatorManager one factory that takes filter metadata and builds an
 * applicator pairing the GoalsByScope parent-scope resolver with its matching modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_GoalsByScope_ParentScope - Planning/ReleasePlanning/ReleaseScheduling/GoalsByScope/ParentScope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByScope/ParentScope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_GoalsByScope_ParentScope(IFilterMeta filterMeta) {
            // Each call builds a fresh DefaultApplicator. Only the resolver receives filterMeta;
            // the modifier is created without arguments.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByScope.ParentScope(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByScope.ParentScope()
            );
        }
        #endregion
    }
}
