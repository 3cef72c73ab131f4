/*
 * Menu controller whose current page can only be set. It exposes its own option, child options,
 * navigation type and depth, and the selected submenu as another menu controller.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public interface IMenuController : IMenuItemController
    {
        Page CurrentPage { set; }
        MenuOption MenuOption { get; }
        IList<MenuOption> Options { get; }
        string NavType { get; set; }
        int NavDepth { get; set; }
        IMenuController SelectedSubmenu { get; }
    }
}
