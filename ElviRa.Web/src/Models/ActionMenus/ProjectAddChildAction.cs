/*
 * Shows the add sub-scope entry only when the project dto reports CanAddChild, and enables it only
 * while IsInactive is false. It opens the add scope popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectAddChildAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectAddChildAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return _dto.CanAddChild; } }

        public bool Enabled {get {return !_dto.IsInactive; } }

        public string Href {get {return "popup:Gadgets/Admin/Projects/ProjectList/Controls/AddScope"; } }

        public string Tag {get {return "Link'Add SubScope"; } }
    }
}
