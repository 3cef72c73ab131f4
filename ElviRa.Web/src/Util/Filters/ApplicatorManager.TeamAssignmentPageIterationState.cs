/*
 * Builds the iteration State applicator for the team assignment page, pairing the default Closed
 * timebox-state resolver with the timebox State Code Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentPage_Iteration_State - Planning/ReleasePlanning/TeamAssignmentPage/Iteration/State
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentPage/Iteration/State")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentPage_Iteration_State(IFilterMeta filterMeta) {
            // The body is identical to the IterationCommon iteration State factory, and both work
            // on timebox state rather than asset state.
            return new DefaultApplicator(
                ResolverManager.Default.TimeboxState.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.Exclude()
            );
        }
        #endregion
    }
}
