/*
 * Builds the HideEpics filter applicator for the release scheduling list, combining the HideEpics
 * resolver with the closed-state check modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_HideEpics - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_HideEpics(IFilterMeta filterMeta) {
            // Both arguments take filterMeta. CheckClosed is shared with the Inactive factories of
            // the issue, request, release scheduling and team assignment lists.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.HideEpics(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
