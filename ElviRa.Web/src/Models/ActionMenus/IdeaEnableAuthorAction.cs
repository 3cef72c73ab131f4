/*
 * Menu entry that is always listed and is enabled only while the DTO's CanEnableAuthor flag is
 * true. Its Href is the fixed text "operation:Idea.EnableAuthor" rather than a URL.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaEnableAuthorAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaEnableAuthorAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return _dto.CanEnableAuthor;
            }
        }

        public string Href {
            get {
                return "operation:Idea.EnableAuthor";
            }
        }

        public string Tag {
            get { return "Link'Mark Author As Enabled"; }
        }

    }
}
