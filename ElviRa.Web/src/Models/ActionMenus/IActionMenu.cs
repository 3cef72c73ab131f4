/*
 * Menu node whose Items are further IMenuNode values, so menus can nest.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public interface IActionMenu : IMenuNode
    {
        IEnumerable<IMenuNode> Items { get; }
    }
}
