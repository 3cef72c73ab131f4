/*
 * Menu entry that opens the add-issue popup from a request. It is gated by template status,
 * licensing, state and the user's rights in the request's scope.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu action for generating an issue from a given request.
    /// </summary>
    public class RequestGenerateIssueAction : IActionItem {
        private readonly RequestActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public RequestGenerateIssueAction(RequestActionMenuDto dto, Meta.IMetaModel meta, Services services) {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditIssues");
        }

        public bool Visible {
            // Hidden for templates, and also when the Issue asset type is not licensed.
            get { return !_dto.IsTemplate && Helper.ToAssetType("Issue").IsLicensed; }
        }

        public bool Enabled {
            // Needs a state below Closed and all EditIssues rights in the request's scope; failing
            // either check disables the entry.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        public string Href {
            get { return "popup:" + "Widgets/Lists/Planning/WorkitemPlanning/RequestList/Controls/AddIssue"; }
        }

        public string Tag {
            get { return "Link'Generate Issue'Request"; }
        }
    }
}
