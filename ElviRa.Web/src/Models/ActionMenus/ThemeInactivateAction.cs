/*
 * Menu entry that opens the inactivate popup for a theme.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeInactivateAction : IActionItem {
        private readonly ThemeActionMenuDto _dto;

        public ThemeInactivateAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Needs a state below Closed and CheckInactivate, so it never shows together with the
            // reactivate entry.
            get { return _dto.AssetState < AssetState.Closed && _dto.CheckInactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/InactivateTheme"; }
        }

        public string Tag {
            get { return "Link'Inactivate'Theme"; }
        }
    }
}
