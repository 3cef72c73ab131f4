/*
 * Builds the asset-state filter applicator nested under the IterationCommon team filter, pairing
 * the default Closed resolver with the asset-state Exclude modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_Iteration_Team_AssetState - Planning/IterationCommon/Team/AssetState
        [ApplicatorName("Planning/IterationCommon/Team/AssetState")]
        internal static IFilterApplicator Planning_IterationCommon_Team_AssetState(IFilterMeta filterMeta) {
            // The issue list team asset-state factory uses the same resolver and modifier pair, so
            // editing either shared member changes both paths.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        #endregion
    }
}
