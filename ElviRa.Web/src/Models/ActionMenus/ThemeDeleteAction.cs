/*
 * Menu entry that opens the delete popup for a theme.
 */
namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// Menu action for deleting a given theme.
    /// </summary>
    public class ThemeDeleteAction : IActionItem {
        private readonly ThemeActionMenuDto _dto;

        public ThemeDeleteAction(ThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // The entry is always listed, and it is disabled unless the theme's IsDeletable flag
            // is set.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:" + "Widgets/Details/DeleteThemeDetails"; }
        }

        public string Tag {
            get { return "Link'Delete'Theme"; }
        }
    }
}
