/*
 * Builds the default NotClosed applicator for the release scheduling list by pairing the Closed
 * asset-state resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Default_NotClosed - Planning/ReleasePlanning/ReleaseSchedulingList/Default/NotClosed
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Default/NotClosed")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Default_NotClosed(IFilterMeta filterMeta) {
            // The NotDead sibling differs only in using the Dead resolver; its modifier is also
            // Exclude.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
