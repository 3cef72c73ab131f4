/*
 * Menu entry that opens the add-sub-theme popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeAddChildAction : IActionItem {
        private readonly ThemeActionMenuDto _dto;

        public ThemeAddChildAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Enabled only for a theme whose state is ordered below Closed and that is not
            // read-only.
            get { return  _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:" + "Gadgets/ProductPlanning/Themes/ThemeTreeList/Controls/AddTheme"; }
        }

        public string Tag {
            get { return "Link'Add SubTheme"; }
        }
    }
}
