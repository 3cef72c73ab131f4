/*
 * Builds the team action menu from the edit, quick-close, reactivate and delete action types, then
 * passes the TeamActionMenuDto to Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TeamActionMenu : ActionMenu
    {
        public TeamActionMenu(TeamActionMenuDto dto) : base(ActionItemTypes)
        {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TeamEditAction), typeof(TeamQuickCloseAction), typeof(TeamReactivateAction),
            typeof(TeamDeleteAction)
        };
    }
}
