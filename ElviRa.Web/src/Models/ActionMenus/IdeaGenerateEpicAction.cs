/*
 * Menu entry that generates an epic from an idea. It is always visible, and its Href is a "popup:"
 * path to the AddEpic control with the idea's OidToken appended as the oid query value.
 */
using System.Linq;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IdeaGenerateEpicAction : IActionItem
    {
        private readonly IdeaActionMenuDto _dto;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _security;

        public IdeaGenerateEpicAction(IdeaActionMenuDto dto, IContextManager contextManager, ISecurityProvider security)
        {
            _dto = dto;
            _contextManager = contextManager;
            _security = security;
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public bool Enabled
        {

            get
            {
                // The idea must be active and the user must hold EditStories in at least one
                // visible context scope. If there are no visible scopes, Any returns false and the
                // entry is disabled. The check runs again on every read.
                var userHasRightsInContextScope = _contextManager.VisibleScopes.Any(scope => _security.HasRight("EditStories", scope));
                return !_dto.IsInactive && userHasRightsInContextScope;
            }
        }

        public string Href
        {
            get
            {
                return "popup:Gadgets/Ideas/IdeaList/Controls/AddEpic?oid=" + _dto.OidToken;
            }
        }

        public string Tag
        {
            get { return "Link'Generate Epic"; }
        }
    }
}
