/*
 * Resolves a menu id to a typed menu controller. A switch menu with that id takes precedence, and
 * its controller picks the menu actually shown. Otherwise the plain menu with that id is used. The
 * resulting controller then gets the current page, if one is given, and the navigation type.
 */
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class MenuControllerFactory : IMenuControllerFactory
	{
		private readonly IEntityControllerFactory _entityControllerFactory;
		private readonly Entities _entities;

		public MenuControllerFactory(IEntityControllerFactory entityControllerFactory, Entities entities)
		{
			_entityControllerFactory = entityControllerFactory;
			_entities = entities;
		}

		public T Get<T>(string menuId, string navType, Page currentPage = null) where T : IMenuController
		{
			Menu menu;
			var switchMenu = _entities.SwitchMenu(menuId);

			if (switchMenu != null)
			{
				var switchMenuController = (SwitchMenuController)_entityControllerFactory.GetController(switchMenu);
				menu = switchMenuController.Menu;
			}
			else
				menu = _entities.Menu(menuId);

			// The cast throws InvalidCastException if the controller created for the menu does not
			// implement T.
			var menuController = (T) _entityControllerFactory.GetController(menu);
			// A null currentPage leaves whatever page the controller already has.
			if (currentPage != null)
				menuController.CurrentPage = currentPage;

			menuController.NavType = navType;
			return menuController;
		}
	}
}
