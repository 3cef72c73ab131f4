/*
 * Always shows the schedule edit entry and opens the quick-edit schedule popup. It is enabled only
 * for a schedule that is not read-only and whose state sorts before Closed.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ScheduleEditAction : IActionItem
    {
        private readonly ScheduleActionMenuDto _dto;

        public ScheduleEditAction(ScheduleActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return true; }}

        public bool Enabled { get {return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }}

        public string Href { get { return "popup:Widgets/Details/QuickEditSchedule"; }}

        public string Tag {get {return "Link'Edit"; }}
    }
}
