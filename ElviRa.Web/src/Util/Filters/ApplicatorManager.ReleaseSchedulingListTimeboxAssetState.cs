/*
 * Builds the asset-state filter applicator nested under the release scheduling list Timebox
 * filter, pairing the Closed asset-state resolver with the Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Timebox_AssetState - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/AssetState
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/AssetState")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
            // This uses the AssetState resolver and BaseAsset modifier, whereas the iteration
            // State factories use TimeboxState and Timebox.State.Code.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
