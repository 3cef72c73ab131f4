/*
 * Builds the asset-state filter applicator nested under the request list Owner filter, pairing the
 * Closed asset-state resolver with the Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Filter_Owner_AssetState - Planning/WorkitemPlanning/RequestList/Filter/Owner/AssetState
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Filter/Owner/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
            // The body matches the Owner AssetState factories of the release scheduling and team
            // assignment lists.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
