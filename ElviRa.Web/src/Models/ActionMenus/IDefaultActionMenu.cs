/*
 * Action menu that returns its default item as whatever type the caller names in T.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public interface IDefaultActionMenu : IActionMenu {
        T GetDefaultActionItem<T>();
    }
}
