/*
 * Menu entry that opens the quick-edit popup for a request.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestEditAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestEditAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // A template passes the state test whatever its state, so templates stay editable. A
            // read-only request is always disabled.
            get { return (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) && !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/QuickEditRequest"; }
        }

        public string Tag {
            get { return "Link'Edit'Request"; }
        }
    }
}
