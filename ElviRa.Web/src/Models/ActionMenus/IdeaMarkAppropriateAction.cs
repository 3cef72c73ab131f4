/*
 * Always-listed entry that marks an idea appropriate. It is enabled only while the DTO's
 * CanMarkAppropriate flag is set, and its fixed Href names Idea.MarkAppropriate under the
 * "operation:" scheme.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkAppropriateAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkAppropriateAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {

            get {
                return _dto.CanMarkAppropriate;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkAppropriate";
            }
        }
        
        public string Tag {
            get { return "Link'Mark As Appropriate"; }
        }
    }
}
