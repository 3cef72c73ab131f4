/*
 * Builds the Scope filter applicator nested under the team assignment list Team filter, combining
 * the default context Scope resolver with the Team Scopes Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Team_Scope - Planning/ReleasePlanning/TeamAssignmentList/Filter/Team/Scope
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Team_Scope(IFilterMeta filterMeta) {
            // The release scheduling list Team Scope factory has the same body.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Team.Scopes.Include()
            );
        }
        #endregion
    }
}
