/*
 * Edit action for an application: always visible, enabled only while the DTO says the application
 * is not revoked, and opens a fixed quick-edit popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class ApplicationEditAction : IActionItem {
        private readonly ApplicationActionMenuDto _dto;

        public ApplicationEditAction(ApplicationActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled {
            get { return !_dto.IsRevoked; }
        }

        public string Href {
            get { return "popup:Widgets/Details/QuickEditApplication"; }
        }

        public string Tag {
            get { return "Link'Edit'Application"; }
        }
    }
}
