/*
 * Nested menu with its own tag, visibility and enabled state; these mirror IActionItem without
 * extending it.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public interface ISubmenu : IActionMenu {
        string Tag { get; }
        bool Visible { get; }
        bool Enabled { get; }
    }
}
