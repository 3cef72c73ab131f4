/*
 * Builds the Scope filter applicator nested under the release scheduling list Timebox filter,
 * pairing CalculatedScope with the Timebox Schedule ScheduledScopes Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Timebox_Scope - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/Scope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_Scope(IFilterMeta filterMeta) {
            // Of the factories that share CalculatedScope, only this one pairs it with a
            // Common.Timebox modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.CalculatedScope(filterMeta),
                ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include()
            );
        }
        #endregion
    }
}
