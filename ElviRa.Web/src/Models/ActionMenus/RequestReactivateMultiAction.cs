/*
 * Multiselect entry that opens the ReactivateRequests popup for the selected requests. It is
 * always shown and enabled, and its link comes from the base class.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestReactivateMultiAction : MultiselectPopupActionItem {
        public RequestReactivateMultiAction() : base("Widgets/Popups/ReactivateRequests") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Reactivate"; }
        }
    }
}
