/*
 * Menu entry that opens the delete popup for a single request.
 */
namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// Menu action for deleting a given request.
    /// </summary>
    public class RequestDeleteAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestDeleteAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // The entry is always listed, so a request that cannot be deleted shows it disabled
            // rather than hidden.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/DeleteRequestDetails"; }
        }

        public string Tag {
            get { return "Link'Delete'Request"; }
        }
    }
}
