namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// Menu action for the copy link for a request in the context menu.
    /// </summary>
    public class RequestCopyAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestCopyAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        /// <summary>
        /// Hidden for templates, which get RequestTemplateCopyAction with "Copy,MakeTemplate"
        /// instead.
        /// </summary>
        public bool Visible {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled {
            get { return _dto.CheckCopy; }
        }

        public string Href {
            get { return "operationandassetredirect:" + "Copy"; }
        }

        public string Tag {
            get { return "Link'Copy'Request"; }
        }
    }
}
