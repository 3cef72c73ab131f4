/*
 * Builds the Inactive filter applicator nested under the release scheduling list Timebox filter,
 * from the list's Inactive resolver and the CheckClosed modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Timebox_Inactive - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/Inactive
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/Inactive")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_Inactive(IFilterMeta filterMeta) {
            // The resolver is the one the list-level Inactive factory uses, not a Timebox-specific
            // one, and both arguments receive filterMeta.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
