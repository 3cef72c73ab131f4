/*
 * Always-visible entry that marks an idea completed. It is enabled exactly when the DTO's
 * CanMarkCompleted flag is true and points at the fixed operation Idea.MarkCompleted.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkCompletedAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkCompletedAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return _dto.CanMarkCompleted;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkCompleted";
            }
        }

        public string Tag {
            get { return "Link'Mark Idea As Completed"; }
        }
    }
}
