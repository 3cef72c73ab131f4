/*
 * Menu node for one action, with visibility, enabled state, link and tag.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public interface IActionItem : IMenuNode {
        bool Visible { get; }
        bool Enabled { get; }
        string Href { get; }
        string Tag { get; }
    }
}
