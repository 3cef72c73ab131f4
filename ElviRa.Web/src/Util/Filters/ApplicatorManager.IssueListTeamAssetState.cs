/*
 * Builds the applicator for the asset-state filter under the issue list team filter, pairing the
 * default Closed asset-state resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_IssueList_Filter_Team_AssetState - Planning/WorkitemPlanning/IssueList/Filter/Team/AssetState
        [ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Team_AssetState(IFilterMeta filterMeta) {
            // No issue-list-specific resolver is used: the same Closed resolver and Exclude
            // modifier pair appears in many other AssetState and NotClosed factories.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
