/*
 * Builds the Scope filter applicator nested under the request list Owner filter, combining the
 * default context Scope resolver with the Member Scopes Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Filter_Owner_Scope - Planning/WorkitemPlanning/RequestList/Filter/Owner/Scope
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Filter_Owner_Scope(IFilterMeta filterMeta) {
            // The other lists' Owner Scope factories use Member WorksOn instead of Member Scopes.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Member.Scopes.Include()
            );
        }
        #endregion
    }
}
