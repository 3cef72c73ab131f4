/*
 * Menu entry that opens the add-epic popup from a non-template request. It is enabled by the
 * request's state together with the user's rights in the request's scope.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu action for generating an epic from a given request.
    /// </summary>
    public class RequestGenerateEpicAction : IActionItem {
        private readonly RequestActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public RequestGenerateEpicAction(RequestActionMenuDto dto, Meta.IMetaModel meta, Services services) {
            _dto = dto;
            _services = services;
            // The rights named EditStories are looked up once here and then checked on every
            // Enabled read.
            _rights = meta.Rights("EditStories");
        }

        public bool Visible {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled {
            // Needs a state ordered below Closed and every required right bit in the request's
            // scope.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        public string Href {
            get { return "popup:" + "Widgets/Lists/Planning/WorkitemPlanning/RequestList/Controls/AddEpic"; }
        }

        public string Tag {
            get { return "Link'Generate Epic'Request"; }
        }
    }
}
