/*
 * Builds the orphaned-workitems ParentTeam applicator for release scheduling from a ParentTeam
 * resolver and its matching modifier, wrapped in a DefaultApplicator.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_OrphanedWorkitems_ParentTeam - Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentTeam
        /// <summary>
        /// The path string must match the region path and the method name. This ParentTeam entry
        /// sits beside the ParentScope, RootEpic and TransferredSubs entries of the same branch.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentTeam")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_OrphanedWorkitems_ParentTeam(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentTeam(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentTeam()
            );
        }
        #endregion
    }
}
