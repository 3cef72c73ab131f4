/*
 * Action item with an untyped Config object that callers must cast.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public interface IConfiguredActionItem : IActionItem {
        object Config { get; }
    }
}
