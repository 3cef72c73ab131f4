/*
 * Builds the issue list Inactive filter applicator for workitem planning from an Inactive resolver
 * and the shared closed-state check modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_IssueList_Filter_Inactive - Planning/WorkitemPlanning/IssueList/Filter/Inactive
        [ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Inactive")]
        internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Inactive(IFilterMeta filterMeta) {
            // Both parts receive the same filterMeta here, because CheckClosed takes it too,
            // unlike the parameterless modifiers used by most other factories.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
