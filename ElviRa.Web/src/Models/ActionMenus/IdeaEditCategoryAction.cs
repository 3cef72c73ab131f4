/*
 * Menu entry for changing an idea's category. It is always visible and is enabled only when the
 * DTO's CanEditCategory flag is set. Its Href is rebuilt on every read: it asks _urlHelper for the
 * "EditCategory" action of "Idea", passing the idea's OidToken and a title value, and prefixes the
 * result with "mvcmodal:".
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    public class IdeaEditCategoryAction : IActionItem {
        private readonly IdeaActionMenuDto _dto;
        private readonly IUrlHelper _urlHelper;
        private readonly ILocalizer _localizer;

        public IdeaEditCategoryAction(IdeaActionMenuDto dto, IUrlHelper urlHelper, ILocalizer localizer) {
            _dto = dto;
            _urlHelper = urlHelper;
            _localizer = localizer;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return _dto.CanEditCategory; }
        }

        public string Href
        {
            get
            {
                // This resolves the same key that Tag returns, so renaming one without the other
                // makes the title text differ from the entry's tag.
                var titleloc = _localizer.Resolve("Link'EditIdeaCategory");
                var title = new { title = titleloc }.ToJsonString();
                var url = _urlHelper.Action("EditCategory", "Idea", new { ideaOid = _dto.OidToken, title });
                return "mvcmodal:" + url;
            }
        }

        public string Tag
        {
            get { return "Link'EditIdeaCategory"; }
        }
    }
}
