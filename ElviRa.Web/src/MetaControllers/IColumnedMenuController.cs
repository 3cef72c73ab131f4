/*
 * Menu controller whose options are laid out in named columns, each a list of menu options, with a
 * separate footer list.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.MetaControllers
{
    public interface IColumnedMenuController : IMenuController
    {
        ColumnedMenuOption ColumnedMenuOption { get; }
        IDictionary<string, IList<MenuOption>> Columns { get; }
        IList<MenuOption> Footer { get;  }
    }
}
