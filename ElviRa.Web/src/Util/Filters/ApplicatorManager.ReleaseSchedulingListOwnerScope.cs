/*
 * Builds the Scope filter applicator under the release scheduling list Owner filter, pairing the
 * list's CalculatedScope resolver with the Member WorksOn Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Owner_Scope - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner/Scope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Owner_Scope(IFilterMeta filterMeta) {
            // The team assignment list uses the same modifier but resolves scope with
            // Default.Context.PrimaryScope instead of CalculatedScope.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.CalculatedScope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include()
            );
        }
        #endregion
    }
}
