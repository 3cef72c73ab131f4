/*
 * Multi-select menu for the work item planning issue list. It has the same six issue entries as
 * the iteration issue menu, a rank submenu on request, and moving to another project as the
 * default action.
 */
using System;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public class WorkitemPlanning_IssueList_MultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = new[] {
            typeof (IssueMoveToProjectMultiAction),
            typeof (AssignIssueToOwner),
            typeof (UnassignIssueToOwner),
            typeof (IssueInactivateMultiAction),
            typeof (IssueReactivateMultiAction),
            typeof (IssueDeleteMultiAction)
        };

        public WorkitemPlanning_IssueList_MultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes) {
            
            // The submenu is added only for non-null options with RankingVisible true. The options
            // are injected before the submenu is added.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            
            SetDefaultActionItem<IssueMoveToProjectMultiAction>();
        }
    }
}
