/*
 * Menu entry that reactivates a theme through an operation link.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeReactivateAction : IActionItem {
        private readonly ThemeActionMenuDto _dto;

        public ThemeReactivateAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Shown only from Closed upward with CheckReactivate set, the opposite state range to
            // inactivate.
            get { return _dto.AssetState >= AssetState.Closed && _dto.CheckReactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:" + "Theme.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Theme"; }
        }
    }
}
