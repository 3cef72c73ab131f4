/*
 * Builds the default NotClosed applicator for the team assignment list, pairing the Closed
 * asset-state resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Default_NotClosed - Planning/ReleasePlanning/TeamAssignmentList/Default/NotClosed
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Default/NotClosed")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Default_NotClosed(IFilterMeta filterMeta) {
            // The body is the same as the NotClosed defaults of the request and release scheduling
            // lists.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
