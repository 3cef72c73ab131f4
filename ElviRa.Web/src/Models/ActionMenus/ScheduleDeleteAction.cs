/*
 * Always shows the schedule delete entry, enables it only when IsDeletable is set, and opens the
 * delete schedule details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ScheduleDeleteAction : IActionItem
    {
        private readonly ScheduleActionMenuDto _dto;

        public ScheduleDeleteAction(ScheduleActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return true; }}

        public bool Enabled {get { return _dto.IsDeletable; } }

        public string Href {get {return "popup:Widgets/Details/DeleteScheduleDetails"; }}

        public string Tag {get {return "Link'Delete"; } }
    }
}
