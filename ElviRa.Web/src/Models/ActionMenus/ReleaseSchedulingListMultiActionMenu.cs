/*
 * Multi-select menu for release scheduling lists with eleven fixed bulk actions and an optional
 * rank submenu; no default action item is set here.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;

    public class ReleaseSchedulingListMultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes =
            {
                typeof(MoveToProjectMultiAction), typeof(MoveToIterationMultiAction), typeof(MoveToTeamMultiAction), typeof(MoveToThemeMultiAction), typeof(QuickSignupMultiAction),
                typeof(AssignToOwners), typeof(UnassignOwners), typeof(QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction), typeof(DeleteMultiAction)
            };

        public ReleaseSchedulingListMultiActionMenu(RankSubmenu.Options rankOptions = null) : base(ActionItemTypes) {
            // The rank submenu is added only when options are given and RankingVisible is true;
            // options are injected before RankSubmenu is added.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
        }
    }
}
