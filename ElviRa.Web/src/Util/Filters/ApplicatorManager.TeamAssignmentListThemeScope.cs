/*
 * Builds the Scope filter applicator nested under the team assignment list Theme filter, pairing
 * the default context PrimaryScope resolver with the Workitem Scope ChildrenMeAndDown Include
 * modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_TeamAssignmentList_Filter_Theme_Scope - Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme/Scope
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme_Scope(IFilterMeta filterMeta) {
            // PrimaryScope is also the resolver of this list's Owner Scope factory.
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
            );
        }
        #endregion
    }
}
