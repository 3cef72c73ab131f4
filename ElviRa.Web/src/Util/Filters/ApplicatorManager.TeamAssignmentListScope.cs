/*
 * Builds the Scope filter applicator for the team assignment list, pairing the default context
 * Scope resolver with the context Scope modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Scope - Planning/ReleasePlanning/TeamAssignmentList/Filter/Scope
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Scope(IFilterMeta filterMeta) {
            // The release scheduling list uses the same modifier but pairs it with its
            // CalculatedScope resolver.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Context.Scope()
            );
        }
        #endregion
    }
}
