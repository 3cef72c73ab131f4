/*
 * Multiselect entry that opens the DeleteRequests popup; it is always shown and enabled, and its
 * link comes from the base class.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestDeleteMultiAction : MultiselectPopupActionItem {
        public RequestDeleteMultiAction() : base("Widgets/Popups/DeleteRequests") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Delete"; }
        }
    }
}
