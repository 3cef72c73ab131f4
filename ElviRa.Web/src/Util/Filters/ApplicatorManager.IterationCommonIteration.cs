/*
 * Builds the shared iteration filter applicator used under IterationCommon, pairing the iteration
 * resolver with the context Iteration modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_Iteration_Iteration - Planning/IterationCommon/Iteration
        [ApplicatorName("Planning/IterationCommon/Iteration")]
        internal static IFilterApplicator Planning_IterationCommon_Iteration(IFilterMeta filterMeta) {
            // The modifier comes from Common.Context rather than from a workitem member, and the
            // TeamAssignmentPage Iteration factory uses the same one.
            return new DefaultApplicator(
                ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
                ModifierManager.Common.Context.Iteration()
            );
        }
        #endregion
    }
}
