/*
 * Menu entry that opens the add-sub-request popup for a request.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestAddChildAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestAddChildAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Enabled only while the request's state is ordered below Closed and the request is
            // not read-only; both must hold.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Lists/Planning/WorkitemPlanning/RequestTreeList/Controls/AddRequest"; }
        }

        public string Tag {
            get { return "Link'Add SubRequest"; }
        }
    }
}
