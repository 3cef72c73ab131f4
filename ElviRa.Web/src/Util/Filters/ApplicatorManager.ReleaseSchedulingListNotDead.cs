/*
 * Builds the default NotDead applicator for the release scheduling list, pairing the Dead
 * asset-state resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Default_NotDead - Planning/ReleasePlanning/ReleaseSchedulingList/Default/NotDead
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Default/NotDead")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Default_NotDead(IFilterMeta filterMeta) {
            // Only the resolver separates this from NotClosed, and the request and team assignment
            // lists repeat the same pairing.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
