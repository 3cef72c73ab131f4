/*
 * Builds the default NotClosed applicator for the request list, pairing the Closed asset-state
 * resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Default_NotClosed - Planning/WorkitemPlanning/RequestList/Default/NotClosed
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Default/NotClosed")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Default_NotClosed(IFilterMeta filterMeta) {
            // The body is identical to the NotClosed defaults of the release scheduling and team
            // assignment lists.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
