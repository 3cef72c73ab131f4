/*
 * Builds the Scope filter applicator for the request list, pairing the default context Scope
 * resolver with the Request Scope Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Filter_Scope - Planning/WorkitemPlanning/RequestList/Filter/Scope
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Filter/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Filter_Scope(IFilterMeta filterMeta) {
            // The resolver is the default context one rather than one specific to the request
            // list.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Request.Scope.Include()
            );
        }
        #endregion
    }
}
