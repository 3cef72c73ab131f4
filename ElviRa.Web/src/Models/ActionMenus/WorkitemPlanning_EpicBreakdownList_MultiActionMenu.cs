/*
 * Multi-select menu for an epic breakdown list. The types passed to the base fix its entries and
 * their order, ending with a dependencies submenu. When ranking is visible, a rank submenu is
 * added after the constructor has supplied the options.
 */
using System;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public class WorkitemPlanning_EpicBreakdownList_MultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = new[] {
            typeof (MoveToProjectMultiAction),
            typeof (MoveToIterationMultiAction),
            typeof (MoveToTeamMultiAction),
            typeof (EpicMoveToThemeMultiAction),
            typeof (MoveToEpicMultiAction),
            typeof (AssignToOwners),
            typeof (UnassignOwners),
            typeof (EpicMultiFieldUpdate),
            typeof (EpicInactivateWorkitemsMultiAction),
            typeof (EpicReactivateWorkitemsMultiAction),
            typeof (EpicDeleteWorkitemsMultiAction),
            typeof (AssignDependenciesSubmenu)
        };

        public WorkitemPlanning_EpicBreakdownList_MultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes) {

            // When the argument is null or RankingVisible is false, the rank submenu is skipped
            // and the options are never injected.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            
            SetDefaultActionItem<IssueMoveToProjectMultiAction>();
        }
    }
}
