/*
 * Multi-select menu for team assignment lists with eleven bulk actions, an optional rank submenu
 * and MoveToTeam as the default item.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;

    public class TeamAssignmentListMultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes =
            {
                typeof(MoveToProjectMultiAction), typeof(MoveToIterationMultiAction), typeof(MoveToTeamMultiAction), typeof(MoveToThemeMultiAction), typeof(QuickSignupMultiAction),
                typeof(AssignToOwners), typeof(UnassignOwners), typeof(QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction), typeof(DeleteMultiAction)
            };

        public TeamAssignmentListMultiActionMenu(RankSubmenu.Options rankOptions = null) : base(ActionItemTypes) {
            // Options are injected before RankSubmenu is added; a null options argument or
            // RankingVisible false skips both.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            // Set whether or not the rank submenu was added.
            SetDefaultActionItem<MoveToTeamMultiAction>();
        }
    }
}
