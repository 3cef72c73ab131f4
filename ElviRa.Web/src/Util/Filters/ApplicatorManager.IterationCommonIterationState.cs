/*
 * Builds the iteration State filter applicator, pairing the default Closed timebox-state resolver
 * with a modifier that works on the timebox state code.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_Iteration_Iteration_State - Planning/IterationCommon/Iteration/State
        [ApplicatorName("Planning/IterationCommon/Iteration/State")]
        internal static IFilterApplicator Planning_IterationCommon_Iteration_State(IFilterMeta filterMeta) {
            // The TeamAssignmentPage iteration State path repeats this exact resolver and modifier
            // pair.
            return new DefaultApplicator(
                ResolverManager.Default.TimeboxState.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.Exclude()
            );
        }
        #endregion
    }
}
