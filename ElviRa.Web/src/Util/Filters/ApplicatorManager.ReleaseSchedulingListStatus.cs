/*
 * Builds the Status filter applicator for the release scheduling list from its Status resolver and
 * the PrimaryWorkitem Status Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Status - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Status(IFilterMeta filterMeta) {
            // The team assignment list Status factory shares this modifier, while each list keeps
            // its own resolver.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include()
            );
        }
        #endregion
    }
}
