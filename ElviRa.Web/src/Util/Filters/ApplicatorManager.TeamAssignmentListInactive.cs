/*
 * Builds the Inactive filter applicator for the team assignment list from the list's Inactive
 * resolver and the CheckClosed modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Inactive - Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Inactive(IFilterMeta filterMeta) {
            // Both the resolver and CheckClosed take filterMeta, so both parts get the same
            // metadata instance.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }
        #endregion
    }
}
