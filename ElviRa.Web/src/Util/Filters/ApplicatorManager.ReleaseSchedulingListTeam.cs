/*
 * Builds the Team filter applicator for the release scheduling list as a SwitchApplicator, which
 * receives two modifiers and a token instead of a single modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Team - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Team(IFilterMeta filterMeta) {
            // The arguments, in order, are the path again as a string, the Team resolver, the Team
            // Include modifier, Oid.Null.Token and the Team NotExists modifier. The string is kept
            // equal to the attribute.
            return new SwitchApplicator(
                "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team",
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Team(filterMeta),
                ModifierManager.Common.Workitem.Team.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Team.NotExists()
            );
        }
        #endregion
    }
}
