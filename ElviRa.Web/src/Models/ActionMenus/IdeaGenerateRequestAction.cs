/*
 * Menu entry that generates a request from an idea through a "popup:" path to the AddRequest
 * control, carrying the idea's OidToken as oid. Unlike the other idea entries, it can be hidden:
 * it shows only when the Request asset type is visible at global ambit.
 */
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaGenerateRequestAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _security;

        public IdeaGenerateRequestAction(IdeaActionMenuDto dto, IContextManager contextManager, ISecurityProvider security) {
            _dto = dto;
            _contextManager = contextManager;
            _security = security;
        }

        public bool Visible {
            get {
                return Helper.ToAssetType("Request").IsVisible(Ambit.Global);
            }
        }

        public bool Enabled {
            get {
                // This is the same rule as epic generation, but it checks the GeneralWrite right.
                // The idea must be active and at least one visible scope must grant the right, so
                // an empty scope list disables the entry.
                var userHasRightsInContextScope = _contextManager.VisibleScopes.Any(scope => _security.HasRight("GeneralWrite", scope));
                return !_dto.IsInactive && userHasRightsInContextScope;
            }
        }

        public string Href {
            get {
                return "popup:Gadgets/Ideas/IdeaList/Controls/AddRequest?oid=" + _dto.OidToken;
            }
        }

        public string Tag {
            get { return "Link'Generate Request"; }
        }
    }
}
