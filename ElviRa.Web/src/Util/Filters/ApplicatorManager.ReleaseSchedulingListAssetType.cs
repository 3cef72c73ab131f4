/*
 * Builds the AssetType filter applicator for the release scheduling list, pairing its AssetType
 * resolver with a Workitem AssetType modifier reached through Clear.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_AssetType - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_AssetType(IFilterMeta filterMeta) {
            // The modifier comes from Common.Workitem, whereas the team assignment list AssetType
            // factory uses the PrimaryWorkitem variant.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.AssetType(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Clear.Include()
            );
        }
        #endregion
    }
}
