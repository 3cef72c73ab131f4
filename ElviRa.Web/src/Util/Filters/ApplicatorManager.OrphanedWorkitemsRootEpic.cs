/*
 * Builds the RootEpic applicator for orphaned workitems in release scheduling, combining a
 * RootEpic resolver fed by filterMeta with a parameterless RootEpic modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_OrphanedWorkitems_RootEpic - Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/RootEpic
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/RootEpic")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_OrphanedWorkitems_RootEpic(IFilterMeta filterMeta) {
            // Each call creates a new applicator and nothing is cached here, so the resolver
            // factory runs again with whatever filterMeta is passed.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.RootEpic(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.RootEpic()
            );
        }
        #endregion
    }
}
