/*
 * Builds the EffectiveAssetState filter applicator for the team assignment list from its own
 * resolver and the PrimaryWorkitem EffectiveAssetState Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_EffectiveAssetState - Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            // The release scheduling list shares this modifier, so only the resolver separates the
            // two lists here.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
            );
        }
        #endregion
    }
}
