/*
 * Always-visible entry that marks an idea not planned. It is enabled only while CanMarkNotPlanned
 * is set, and its Href names the fixed operation Idea.MarkNotPlanned.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkNotPlannedAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkNotPlannedAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return _dto.CanMarkNotPlanned;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkNotPlanned";
            }
        }

        public string Tag {
            get { return "Link'Mark Idea As NotPlanned"; }
        }
    }
}
