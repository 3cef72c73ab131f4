using ElviRa.Model;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildProjectReactivateAction : IActionItem
    {
        private readonly BuildProjectActionMenuDto _dto;

        public BuildProjectReactivateAction(BuildProjectActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Complement of the inactivate test: listed only when the state is Inactive (Closed) or
            // later in the enum order.
            get { return _dto.AssetState >= AssetState.Closed; }
        }

        public bool Enabled {
            // Disabled rather than hidden when the reactivate check fails.
            get { return _dto.CheckReactivate; }
        }

        public string Href
        {
            get { return "operation:BuildProject.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'BuildProject"; }
        }
    }
}
