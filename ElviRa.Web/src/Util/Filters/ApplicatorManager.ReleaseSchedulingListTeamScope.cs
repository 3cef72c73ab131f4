/*
 * Builds the Scope filter applicator nested under the release scheduling list Team filter,
 * combining the default context Scope resolver with the Team Scopes Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Team_Scope - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team/Scope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Team_Scope(IFilterMeta filterMeta) {
            // Unlike the list's other Scope factories, this one does not use CalculatedScope, and
            // the team assignment list uses the same pair.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Team.Scopes.Include()
            );
        }
        #endregion
    }
}
