/*
 * Generate-story entry for an idea. It is always listed, and it is enabled for an active idea when
 * the user may edit stories in some visible scope.
 */
using System.Linq;
using ElviRa.Model;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IdeaGenerateStoryAction : IActionItem
    {
        private readonly IdeaActionMenuDto _dto;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _security;
        public IdeaGenerateStoryAction(IdeaActionMenuDto dto, IContextManager contextManager, ISecurityProvider security) {
            _dto = dto;
            _contextManager = contextManager;
            _security = security;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get {
                // Any stops at the first scope granting EditStories. With scopes A and B and the
                // right only in B, HasRight runs twice. No visible scopes means the entry is
                // disabled. This check runs on every read and before IsInactive is tested.
                bool hasEditRights = _contextManager.VisibleScopes.Any(scope => _security.HasRight("EditStories", scope));
                return !_dto.IsInactive && hasEditRights;
            }
        }

        public string Href
        {
            get { return "popup:Gadgets/Ideas/IdeaList/Controls/AddStory?oid=" + _dto.OidToken; }
        }

        public string Tag {
            get { return "Link'Generate Story"; }
        }        
    }
}
