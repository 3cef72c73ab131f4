/*
 * Builds the Scope filter applicator for the release scheduling list, combining the
 * CalculatedScope resolver with the context Scope modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Scope - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Scope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Scope(IFilterMeta filterMeta) {
            // CalculatedScope also feeds the Owner, Theme and Timebox Scope factories of this
            // list, and only the modifier differs among them.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.CalculatedScope(filterMeta),
                ModifierManager.Common.Context.Scope()
            );
        }
        #endregion
    }
}
