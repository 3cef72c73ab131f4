/*
 * Shows the schedule reactivate entry only when CheckReactivate is set, always enables it, and
 * runs the Schedule.Reactivate operation directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ScheduleReactivateAction : IActionItem
    {
        private readonly ScheduleActionMenuDto _dto;

        public ScheduleReactivateAction(ScheduleActionMenuDto dto) 
        {
            _dto = dto;
        }

        public bool Visible { get {return _dto.CheckReactivate; }}

        public bool Enabled { get { return true; } }

        public string Href { get {return "operation:Schedule.Reactivate"; }}

        public string Tag { get {return "Link'Reactivate'Schedule"; }}
    }
}
