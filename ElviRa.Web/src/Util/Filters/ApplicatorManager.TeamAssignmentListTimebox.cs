/*
 * Builds the Timebox filter applicator for the team assignment list, pairing an iteration resolver
 * with the Workitem Timebox Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Timebox - Planning/ReleasePlanning/TeamAssignmentList/Filter/Timebox
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Timebox")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Timebox(IFilterMeta filterMeta) {
            // The resolver comes from TeamAssignmentPage.Filter.Iteration, the same one the
            // TeamAssignmentPage Iteration factory uses, so both paths call the same resolver.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentPage.Filter.Iteration(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include()
            );
        }
        #endregion
    }
}
