/*
 * Builds the EffectiveAssetState filter applicator for the release scheduling list from its
 * EffectiveAssetState resolver and the PrimaryWorkitem EffectiveAssetState Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_EffectiveAssetState - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            // The team assignment list uses the same Include modifier with its own resolver, so a
            // change to the modifier affects both lists.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
            );
        }
        #endregion
    }
}
