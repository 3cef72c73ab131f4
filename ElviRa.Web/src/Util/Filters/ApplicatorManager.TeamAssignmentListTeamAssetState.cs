/*
 * Builds the asset-state filter applicator nested under the team assignment list Team filter,
 * pairing the Closed asset-state resolver with the Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Team_AssetState - Planning/ReleasePlanning/TeamAssignmentList/Filter/Team/AssetState
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Team_AssetState(IFilterMeta filterMeta) {
            // The body is identical to the Team AssetState factories of the release scheduling
            // list and the issue list.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
