/*
 * Builds the Iteration applicator for the team assignment page, pairing the TeamAssignmentPage
 * iteration resolver with the context Iteration modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentPage_Iteration - Planning/ReleasePlanning/TeamAssignmentPage/Iteration
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentPage/Iteration")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentPage_Iteration(IFilterMeta filterMeta) {
            // The modifier matches the IterationCommon Iteration factory, while the resolver is
            // shared with the team assignment list Timebox factory.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentPage.Filter.Iteration(filterMeta),
                ModifierManager.Common.Context.Iteration()
            );
        }
        #endregion
    }
}
