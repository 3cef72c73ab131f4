/*
 * Builds the Inactive filter applicator for the release scheduling list from its Inactive resolver
 * and the CheckClosed modifier, each given the filter metadata.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Inactive - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Inactive(IFilterMeta filterMeta) {
            // The Timebox Inactive factory of this list reuses the same Inactive resolver, so both
            // paths resolve alike.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
