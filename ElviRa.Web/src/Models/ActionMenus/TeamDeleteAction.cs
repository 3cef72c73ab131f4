/*
 * Always shows the team delete entry, enables it only when IsDeletable is set, and opens the
 * delete team details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TeamDeleteAction : IActionItem
    {
        private readonly TeamActionMenuDto _dto;

        public TeamDeleteAction(TeamActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return true;}}

        public bool Enabled {get {return _dto.IsDeletable; }}

        public string Href {get {return "popup:Widgets/Details/DeleteTeamDetails"; }}

        public string Tag {get {return "Link'Delete'Team"; }}
    }
}
