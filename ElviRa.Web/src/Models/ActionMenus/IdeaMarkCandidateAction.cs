/*
 * Always-listed entry that marks an idea as a candidate. Whether it can be used depends solely on
 * CanMarkCandidate, and its Href is the fixed operation string for Idea.MarkCandidate.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkCandidateAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkCandidateAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {

            get {
                return _dto.CanMarkCandidate;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkCandidate";
            }
        }

        public string Tag {
            get { return "Link'Mark Idea As Candidate"; }
        }
    }
}
