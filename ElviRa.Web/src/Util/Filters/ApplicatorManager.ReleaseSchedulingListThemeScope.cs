/*
 * Builds the Scope filter applicator under the release scheduling list Theme filter, pairing the
 * CalculatedScope resolver with the Workitem Scope ChildrenMeAndDown Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_ReleaseSchedulingList_Filter_Theme_Scope - Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme/Scope
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme_Scope(IFilterMeta filterMeta) {
            // The team assignment list Theme Scope factory uses this modifier too, but with the
            // PrimaryScope resolver.
            return new DefaultApplicator(
                ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.CalculatedScope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
            );
        }
        #endregion
    }
}
