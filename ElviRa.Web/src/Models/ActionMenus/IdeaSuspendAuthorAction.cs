/*
 * Always-visible entry that suspends an idea's author. It is enabled only when the DTO's
 * CanSuspendAuthor flag is set, and its Href names the fixed operation Idea.SuspendAuthor.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaSuspendAuthorAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaSuspendAuthorAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {

            get {
                return true;
            }
        }

        public bool Enabled {

            get {
                return _dto.CanSuspendAuthor;
            }
        }

        public string Href {

            get {
                return "operation:Idea.SuspendAuthor";
            }
        }

        public string Tag {
            get { return "Link'Mark Author As Suspended"; }
        }
    }
}
