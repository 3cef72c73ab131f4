/*
 * Always shows the project edit entry and opens the quick-edit scope popup. It is enabled only for
 * a project that is not read-only and whose state sorts before Closed.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectEditAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectEditAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return true; }}

        public bool Enabled { get {return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }}

        public string Href {get {return "popup:Widgets/Details/QuickEditScope"; }}

        public string Tag {get {return "Link'Edit"; }}
    }
}
