/*
 * The backlog's multi-select menu: a fixed list of 15 item types, plus a rank submenu when ranking
 * is visible. It sets no default item, so GetDefaultActionItem falls back to the first type,
 * MoveToProjectMultiAction.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class BacklogMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
            new[] {
                typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction),
                typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
                typeof (MoveToEpicMultiAction),
                typeof(QuickSignupMultiAction),
                typeof (AssignToOwners),typeof (UnassignOwners),
                typeof(BacklogMultiFieldUpdate), typeof(GenerateRegressionTestMultiAction),
                typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction), typeof (DeleteMultiAction),
                typeof (AssignDependenciesSubmenu)
            };

        public BacklogMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        {
            // A null rankOptions or RankingVisible set to false leaves the menu at 15 types.
            // RankingEnabled only matters later, through RankSubmenu.Enabled.
            if(rankOptions != null && rankOptions.RankingVisible)
            {
                // The options are registered before the type is added so that resolving
                // RankSubmenu, whose constructor takes Options, can receive this instance.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
        }
    }
}
