/*
 * Shows the schedule inactivate entry only when CheckInactivate is set, always enables it, and
 * runs Schedule.Inactivate directly with no popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ScheduleInactivateAction : IActionItem
    {
        private readonly ScheduleActionMenuDto _dto;

        public ScheduleInactivateAction(ScheduleActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckInactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:Schedule.Inactivate"; } }

        public string Tag {get { return "Link'Inactivate'Schedule"; } }
    }
}
