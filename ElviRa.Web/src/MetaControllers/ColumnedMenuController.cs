/*
 * Builds the view model for a menu laid out in titled columns. ColumnedMenuOption returns null
 * when the menu is hidden. Otherwise it fills ID, localized text, icon and color, adds a
 * recent-page URL when the menu asks for one, adds one sub-menu option per column and adds a
 * footer if there is one. Columns and Footer give the same items as flat option lists. All of this
 * reads base-class state: _menu, _localizer, _controllerFactory and _systemSpace.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class ColumnedMenuController : MenuController, IColumnedMenuController
	{
		private ColumnedMenu _columnedMenu;

        /// <summary>
        /// Casts _menu on first use and caches the result; it throws InvalidCastException if the
        /// entity is not a ColumnedMenu.
        /// </summary>
        private ColumnedMenu ColumnedMenu {
			get { return _columnedMenu ?? (_columnedMenu = (ColumnedMenu)_menu); }
		}

		public ColumnedMenuOption ColumnedMenuOption
		{
			get
			{
				return !IsVisible(_menu) ? null : CreateColumnedMenuOption();
			}
		}

		/// <summary>
		/// Keyed by column title, so two columns with the same Title make ToDictionary throw
		/// ArgumentException.
		/// </summary>
		public IDictionary<string, IList<MenuOption>> Columns => ColumnedMenu.Columns.ToDictionary(
			c => c.Title,
			GetOptions<MenuItem>
			);

		public IList<MenuOption> Footer => GetOptions<MenuItem>(ColumnedMenu.Footer);

		protected virtual ColumnedMenuOption CreateColumnedMenuOption()
		{
			var option = new ColumnedMenuOption
			{
				ID = ColumnedMenu.ID,
				Text = _localizer.Resolve((ColumnedMenu.Title ?? ColumnedMenu.ID) + "'MenuText"),
				IconName = ColumnedMenu.IconName,
				Color = ColumnedMenu.Color
			};

			if (ColumnedMenu.IncludeRecentPageLink)
			{
				var permalink = GetPermalink(ColumnedMenu);
				// With no permalink, option.Url is left unset rather than pointing nowhere.
				if (permalink != null)
				{
                    var controller = (IMenuItemController)_controllerFactory.GetController(_systemSpace.Get<MenuItem>(permalink));
                    option.Url = controller.GetUrl();
				}
			}

			foreach (var column in ColumnedMenu.Columns)
			{
				option.AddColumn(CreateSubMenuController(column).MenuOption);
			}

			if (ColumnedMenu.Footer != null)
			{
				option.Footer = CreateSubMenuController(ColumnedMenu.Footer).MenuOption;
			}

			return option;
        }
	}
}
