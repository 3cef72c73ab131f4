/*
 * Edit entry for a build project. It is always listed and is disabled only when the DTO marks the
 * project read-only.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildProjectEditAction : IActionItem
    {
        private readonly BuildProjectActionMenuDto _dto;
        public BuildProjectEditAction(BuildProjectActionMenuDto dto) {
            _dto = dto;
        }
        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            // A fixed path with no oid, unlike the build-run edit link.
            get { return "popup:Widgets/Lists/Admin/BuildProjectList/Controls/Edit"; }
        }

        public string Tag {
            get { return "Link'Edit'BuildProject"; }
        }

    }
}
