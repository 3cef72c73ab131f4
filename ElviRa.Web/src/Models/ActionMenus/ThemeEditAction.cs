/*
 * Menu entry that opens the quick-edit popup for a theme.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeEditAction : IActionItem {
        private readonly ThemeActionMenuDto _dto;

        public ThemeEditAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }
        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Same gate as adding a child: state below Closed and not read-only, with no template
            // exception.
            get { return  _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/QuickEditTheme"; }
        }

        public string Tag {
            get { return "Link'Edit'Theme"; }
        }
    }
}
