/*
 * Always-listed entry that flags an idea as inappropriate. Enabling follows CanMarkInappropriate
 * alone, and its Href is the fixed "operation:Idea.MarkInappropriate" string.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkInappropriateAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkInappropriateAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {

            get {
                return _dto.CanMarkInappropriate;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkInappropriate";
            }
        }
        public string Tag {
            get { return "Link'Mark As Inappropriate"; }
        }
    }
}
