/*
 * Edit entry for a build run. It is always listed and disabled for read-only runs.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildRunEditAction : IActionItem
    {
        private readonly BuildRunActionMenuDto _dto;
        public BuildRunEditAction(BuildRunActionMenuDto dto) {
            _dto = dto;
        }
        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            // The token is appended as is. A null OidToken yields a link ending in "oid=" with no
            // value.
            get { return "popup:Widgets/Details/QuickEditBuildRun?oid=" + _dto.OidToken; }
        }

        public string Tag {
            get { return "Link'Edit'BuildRun"; }
        }

    }
}
