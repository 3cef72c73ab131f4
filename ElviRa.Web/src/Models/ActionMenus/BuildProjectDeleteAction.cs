/*
 * Delete entry for a build project. It is hidden once the DTO reports the project deleted and
 * disabled unless IsDeletable is set, and it opens the delete details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildProjectDeleteAction : IActionItem
    {
        private readonly BuildProjectActionMenuDto _dto;
        public BuildProjectDeleteAction(BuildProjectActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsDeleted; }
        }

        public bool Enabled {
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteBuildProjectDetails"; }
        }
       
        public string Tag {
            get { return "Link'Delete'BuildProject"; }
        }

    }
}
