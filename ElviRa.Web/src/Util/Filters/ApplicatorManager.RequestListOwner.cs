/*
 * Builds the Owner filter applicator for the request list from the request list Owner resolver and
 * the Request Owner Include modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    static partial class ApplicatorManager {
        #region Implementation - SourceBlock_RequestList_Filter_Owner - Planning/WorkitemPlanning/RequestList/Filter/Owner
        [ApplicatorName("Planning/WorkitemPlanning/RequestList/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestList_Filter_Owner(IFilterMeta filterMeta) {
            // The nested AssetState and Scope filters under this Owner path are separate methods
            // with their own resolvers.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.RequestList.Filter.Owner(filterMeta),
                ModifierManager.Common.Request.Owner.Include()
            );
        }
        #endregion
    }
}
