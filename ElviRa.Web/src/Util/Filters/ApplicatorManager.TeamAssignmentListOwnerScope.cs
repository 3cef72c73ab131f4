/*
 * Builds the Scope filter applicator nested under the team assignment list Owner filter, pairing
 * the default context PrimaryScope resolver with the Member WorksOn Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Owner_Scope - Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner/Scope
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Owner_Scope(IFilterMeta filterMeta) {
            // The release scheduling list pairs the same modifier with CalculatedScope instead of
            // PrimaryScope.
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include()
            );
        }
        #endregion
    }
}
