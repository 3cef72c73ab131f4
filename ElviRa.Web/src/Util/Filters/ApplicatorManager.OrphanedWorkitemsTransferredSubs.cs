/*
 * Builds the TransferredSubs applicator for orphaned workitems in release scheduling, wrapping its
 * resolver and modifier in a DefaultApplicator.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseScheduling_OrphanedWorkitems_TransferredSubs - Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/TransferredSubs
        /// <summary>
        /// The attribute path ends in TransferredSubs and stays identical to the region path and,
        /// with underscores, to the method name.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/TransferredSubs")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseScheduling_OrphanedWorkitems_TransferredSubs(IFilterMeta filterMeta) {
            // filterMeta is handed on here without checks, and only the resolver receives it.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.TransferredSubs(filterMeta),
                ModifierManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.TransferredSubs()
            );
        }
        #endregion
    }
}
