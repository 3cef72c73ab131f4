/*
 * Multiselect entry for moving requests to a project. It passes the names Project and
 * MoveRequestToProjectDialog to its modal base class and is always shown and enabled.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestMoveToProjectMultiAction : MultiselectMvcModalActionItem {
        public RequestMoveToProjectMultiAction() : base("Project", "MoveRequestToProjectDialog") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'MovetoProject"; }
        }
    }
}
