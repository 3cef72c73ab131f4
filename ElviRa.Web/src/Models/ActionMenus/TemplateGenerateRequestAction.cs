/*
 * Defines the two entries shown only for request templates: one generates a request from the
 * template, the other copies the template itself. Both are enabled by the dto's CheckCopy flag and
 * link through operationandassetredirect: to Copy, each with different arguments.
 */
namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// Menu action for generating a request from a request template.
    /// </summary>
    public class TemplateGenerateRequestAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public TemplateGenerateRequestAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.IsTemplate; }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckCopy;
        }

        public string Href {
            // Copy receives appendCopyOf=false and skipRank=true as query arguments.
            get { return "operationandassetredirect:" + "Copy?appendCopyOf=false&skipRank=true"; }
        }

        public string Tag {
            get { return "Link'Generate Request"; }
        }
    }

    /// <summary>
    /// Shares its Tag with RequestCopyAction, but the two never show together, because this entry
    /// needs a template and that one a non-template.
    /// </summary>
    public class RequestTemplateCopyAction : IActionItem {
        private readonly RequestActionMenuDto _dto;

        public RequestTemplateCopyAction(RequestActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.IsTemplate; }
        }

        public bool Enabled {
            get { return _dto.CheckCopy; }
        }

        public string Href {
            // Copy and MakeTemplate are joined by a comma in one link.
            get { return "operationandassetredirect:" + "Copy,MakeTemplate"; }
        }

        public string Tag {
            get { return "Link'Copy'Request"; }
        }
    }
}
