/*
 * Menu entry that opens the inactivate popup for a request.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestInactivateAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestInactivateAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Shown only for a state below Closed with CheckInactivate set. The reactivate entry
            // covers states from Closed upward, so the two never show together.
            get { return _dto.AssetState < AssetState.Closed && _dto.CheckInactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/InactivateRequest"; }
        }

        public string Tag {
            get { return "Link'Inactivate'Request"; }
        }
    }
}
