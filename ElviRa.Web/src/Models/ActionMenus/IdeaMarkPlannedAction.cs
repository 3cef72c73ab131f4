/*
 * Always-listed entry that marks an idea planned. It is enabled only while CanMarkPlanned is true,
 * and its Href is the fixed operation string for Idea.MarkPlanned.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkPlannedAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkPlannedAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return _dto.CanMarkPlanned;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkPlanned";
            }
        }

        public string Tag {
            get { return "Link'Mark Idea As Planned"; }
        }
    }
}
