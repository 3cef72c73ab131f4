/*
 * Multi-select menu for a request list. It offers moving, owner assignment and removal, and state
 * changes in the listed order. Moving requests to another project is the default action.
 */
using System;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public class WorkitemPlanning_RequestList_MultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = {
            typeof(RequestMoveToProjectMultiAction),
            typeof(AssignRequestToOwner),
            typeof(UnassignRequestToOwner),
            typeof(RequestInactivateMultiAction),
            typeof(RequestReactivateMultiAction),
            typeof(RequestDeleteMultiAction)
        };

        public WorkitemPlanning_RequestList_MultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes) {
            
            // Ranking appears only when options are supplied with RankingVisible true. The options
            // are injected ahead of adding RankSubmenu.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            
            SetDefaultActionItem<RequestMoveToProjectMultiAction>();
        }
    }
}
