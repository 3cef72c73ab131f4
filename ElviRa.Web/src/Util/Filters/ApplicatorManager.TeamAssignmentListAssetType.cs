/*
 * Builds the AssetType filter applicator for the team assignment list, pairing its AssetType
 * resolver with the PrimaryWorkitem AssetType modifier reached through Clear.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_AssetType - Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_AssetType(IFilterMeta filterMeta) {
            // The release scheduling list uses the Workitem variant of this modifier instead of
            // PrimaryWorkitem.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
            );
        }
        #endregion
    }
}
