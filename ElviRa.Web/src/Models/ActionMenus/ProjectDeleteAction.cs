/*
 * Always shows the project delete entry, enables it only when IsDeletable is set, and opens the
 * delete scope details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectDeleteAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectDeleteAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return true; } }

        public bool Enabled { get { return _dto.IsDeletable; } }

        public string Href { get { return "popup:Widgets/Details/DeleteScopeDetails"; } }

        public string Tag { get { return "Link'Delete"; } }
    }
}
