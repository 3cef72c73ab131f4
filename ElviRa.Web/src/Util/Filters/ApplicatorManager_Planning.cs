/*
 * Builds the dead-state context applicators for the iteration planning and iteration tracking
 * member lists. Both factories return a PredicateApplicator from the Dead asset-state resolver and
 * the Context AssetStates modifier. They differ only in the name passed to
 * Predicate.CreatePredicate, which gives each screen its own closed-check predicate key.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    partial class ApplicatorManager
    {
        //Planning/IterationPlanning/MemberList
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/AssetStateCheckContext")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_AssetStateCheckContext(IFilterMeta filterMeta)
        {
            // The Gantt entry uses the same Dead resolver with the Context ScopeAssetState
            // modifier; these two use Context AssetStates instead.
            return new PredicateApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.Context.AssetStates(),
                Predicates.Predicate.CreatePredicate("FilterManager/Planning/IterationPlanning/MemberList/IsClosedCheck")
                );
        }

        //Planning/IterationTracking/MemberList
        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/AssetStateCheckContext")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_AssetStateCheckContext(IFilterMeta filterMeta)
        {
            return new PredicateApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.Context.AssetStates(),
                Predicates.Predicate.CreatePredicate("FilterManager/Planning/IterationTracking/MemberList/IsClosedCheck")
                );
        }
    }
}
