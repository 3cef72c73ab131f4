/*
 * Builds the default NotDead applicator for the team assignment list, pairing the Dead asset-state
 * resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Default_NotDead - Planning/ReleasePlanning/TeamAssignmentList/Default/NotDead
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Default/NotDead")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Default_NotDead(IFilterMeta filterMeta) {
            // Only the resolver differs from the NotClosed default of this list.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
