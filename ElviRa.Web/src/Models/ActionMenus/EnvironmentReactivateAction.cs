/*
 * Menu entry offered only for an environment whose AssetState is Closed. Whether it can be clicked
 * comes from the precomputed CheckReactivate flag on the shared DTO, and its Href requests the
 * Environment.Reactivate operation.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Util;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models.ActionMenus {
    #region single selection (no multiselect)

    #region Reactivate
    public class EnvironmentReactivateAction : IActionItem {
        private readonly EnvironmentActionMenuDto _dto;

        public EnvironmentReactivateAction(EnvironmentActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.AssetState == AssetState.Closed; }
        }

        public bool Enabled {
            get { return _dto.CheckReactivate; }
        }

        public string Href {
            get { return "operation:Environment.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Environment"; }
        }
    }
    #endregion
    #endregion
}
