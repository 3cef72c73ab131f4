/*
 * Lists the action item types for an epic card menu and passes them, together with the epic's menu
 * data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class EpicCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Static and readonly, so every menu instance shares one array; the single Separator entry
        /// sits just before the delete item.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(EpicEditAction),
                typeof(EpicViewDashboardAction),

                typeof(EpicBlockSubmenu),

                typeof(EpicInactivateAction),
                typeof(EpicReactivateAction),

                typeof(EpicWatchAction),
                typeof(EpicUnwatchAction),

                typeof(EpicMoveCardToTopAction),
                typeof(Separator),

                typeof(EpicDeleteAction)
            };

        public EpicCardActionMenu(EpicActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
