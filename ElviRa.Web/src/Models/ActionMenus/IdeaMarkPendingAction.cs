/*
 * Entry that moves an idea back to pending through the fixed operation Idea.MarkPending, gated by
 * the DTO's CanMarkPending flag.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaMarkPendingAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;

        public IdeaMarkPendingAction(IdeaActionMenuDto dto) {
            _dto = dto;
        }

        /// <summary>
        /// Visible reads the same flag as Enabled, so when CanMarkPending is false the entry is
        /// hidden, not merely disabled.
        /// </summary>
        public bool Visible {
            get {
                return _dto.CanMarkPending;
            }
        }

        public bool Enabled {
            get {
                return _dto.CanMarkPending;
            }
        }

        public string Href {
            get {
                return "operation:Idea.MarkPending";
            }
        }

        public string Tag {
            get { return "Link'Mark Idea As Pending"; }
        }
    }
}
