/*
 * Builds the applicator for the ParentScope filter over orphaned workitems in release scheduling,
 * pairing a resolver built from the filter metadata with its own modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_OrphanedWorkitems_ParentScope - Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentScope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentScope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_OrphanedWorkitems_ParentScope(IFilterMeta filterMeta) {
            // Both the resolver and the modifier live under the OrphanedWorkitems branch of their
            // managers. The modifier takes no arguments, so only the resolver depends on
            // filterMeta.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentScope(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentScope()
            );
        }
        #endregion
    }
}
