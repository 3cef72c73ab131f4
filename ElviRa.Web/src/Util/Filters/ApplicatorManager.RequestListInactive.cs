/*
 * Builds the Inactive filter applicator for the request list in workitem planning from the request
 * list Inactive resolver and the CheckClosed modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Filter_Inactive - Planning/WorkitemPlanning/RequestList/Filter/Inactive
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Filter/Inactive")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Filter_Inactive(IFilterMeta filterMeta) {
            // CheckClosed takes filterMeta as well, so both parts read the same metadata instance.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.RequestList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
