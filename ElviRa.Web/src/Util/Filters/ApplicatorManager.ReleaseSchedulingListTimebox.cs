/*
 * Builds the Timebox filter applicator for the release scheduling list, pairing the list's own
 * Timebox resolver with the Workitem Timebox Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Timebox - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox(IFilterMeta filterMeta) {
            // The team assignment list reuses this modifier but takes its resolver from
            // TeamAssignmentPage.Filter.Iteration.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Timebox(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include()
            );
        }
        #endregion
    }
}
