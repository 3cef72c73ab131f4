/*
 * Builds the schedule action menu from the edit, delete, reactivate and inactivate action types,
 * then passes the ScheduleActionMenuDto to Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ScheduleActionMenu : ActionMenu
    {
        public ScheduleActionMenu(ScheduleActionMenuDto dto) : base(ActionItemTypes)
        {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(ScheduleEditAction), typeof(ScheduleDeleteAction), typeof(ScheduleReactivateAction), typeof(ScheduleInactivateAction)
        };
    }
}
