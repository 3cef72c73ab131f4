/*
 * Builds the Gantt summary applicator as a PredicateApplicator, which adds a third argument to the
 * usual resolver and modifier pair: a predicate created by name from the system context-tree
 * closed-check key.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    partial class ApplicatorManager
    {
        [ApplicatorName("Graphs/Summary/Project/Gantt/DeadContext")]
        internal static IFilterApplicator Graphs_Summary_Project_Gantt_DeadContext(IFilterMeta filterMeta)
        {
            return new PredicateApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.Context.ScopeAssetState(),
                Predicates.Predicate.CreatePredicate("FilterManager/System/ContextTree/IsClosedChecked")
                );
        }
    }
}
