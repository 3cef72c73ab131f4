/*
 * Menu entry that reactivates a request through an operation link rather than a popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestReactivateAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestReactivateAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Shown only from Closed upward with CheckReactivate set, mirroring the inactivate
            // entry's state test.
            get { return (_dto.AssetState >= AssetState.Closed && _dto.CheckReactivate); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:" + "Request.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Request"; }
        }
    }
}
