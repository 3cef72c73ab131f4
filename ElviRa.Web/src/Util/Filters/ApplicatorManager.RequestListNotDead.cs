/*
 * Builds the default NotDead applicator for the request list, pairing the Dead asset-state
 * resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Default_NotDead - Planning/WorkitemPlanning/RequestList/Default/NotDead
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Default/NotDead")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Default_NotDead(IFilterMeta filterMeta) {
            // This differs from the request list NotClosed factory only in the resolver.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
