/*
 * Builds the asset-state filter applicator nested under the team assignment list Theme filter from
 * the Closed asset-state resolver and the Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Theme_AssetState - Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme/AssetState
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme_AssetState(IFilterMeta filterMeta) {
            // The Owner and Team AssetState factories of this list use the same pair.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
