/*
 * Builds the Team filter applicator for the team assignment list, pairing the list's Team resolver
 * with the Workitem Team Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Team - Planning/ReleasePlanning/TeamAssignmentList/Filter/Team
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Team(IFilterMeta filterMeta) {
            // Unlike the release scheduling list Team factory, this is a plain DefaultApplicator
            // with no Oid.Null.Token or NotExists branch.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Team(filterMeta),
                ModifierManager.Common.Workitem.Team.Include()
            );
        }
        #endregion
    }
}
