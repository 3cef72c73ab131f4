/*
 * Repository for the application's menus: admin, home, main button, utility, process, sidebar,
 * conversation-lite sidebar, member and reports, along with controllers for the admin, home, main
 * button, utility and process menus. It also holds a current page.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public interface IMenuOptionRepository
    {
        Page CurrentPage { get; }

        /// <summary>
        /// CurrentPage has no setter, so this method is the only way the interface offers to change
        /// it.
        /// </summary>
        void SetCurrentPage(Page currentPage);
        ColumnedMenuOption AdminMenu { get; }
        ColumnedMenuOption HomeMenu { get; }
        MenuOption MainMenuButton { get; }
        IEnumerable<MenuOption> UtilityMenu { get; }
        IEnumerable<ColumnedMenuOption> ProcessMenus { get; }
        IEnumerable<SidebarMenuOption> SidebarMenu { get; }
        IEnumerable<SidebarMenuOption> ConversationLiteSidebarMenu { get; }
        AvatarMenuOption MemberMenu { get; }
        ColumnedMenuOption ReportsMenu { get; }
        IColumnedMenuController AdminMenuController { get; }
        IColumnedMenuController HomeMenuController { get; }
        IMenuController MainMenuButtonController { get; }
        IMenuController UtilityMenuController { get; }
        IEnumerable<IColumnedMenuController> ProcessMenuControllers { get; }
    }
}
