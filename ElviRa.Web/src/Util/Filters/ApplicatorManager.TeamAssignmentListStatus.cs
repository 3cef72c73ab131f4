/*
 * Builds the Status filter applicator for the team assignment list from its Status resolver and
 * the PrimaryWorkitem Status Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Status - Planning/ReleasePlanning/TeamAssignmentList/Filter/Status
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Status")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Status(IFilterMeta filterMeta) {
            // The release scheduling list Status factory uses this same modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include()
            );
        }
        #endregion
    }
}
