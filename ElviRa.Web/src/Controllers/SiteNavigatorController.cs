/*
 * Builds the site navigation menu as JSON and serves the sidebar view that loads it. Menus takes
 * the home menu and the process menus from the repository and sets NavType "s" on each. It reads
 * their columned options, drops null ones and maps each to a title, header URL, colour and its
 * non-spacer items. Each item gets a rank from the user's click count for its ID. An item is
 * marked selected when no room context is set and its ID equals the saved permalink. SidebarMenu
 * hands its view the URL of the Menus action.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
	public class SiteNavigatorController : IceNineController
    {
        private readonly IContextManager _contextManager;
        private readonly IUrlHelper _urlHelper;
        private readonly IUserSettingsService _userSettings;

        private IMenuOptionRepository MenuOptionRepository { get; }

        public SiteNavigatorController(IUserSettingsService userSettings,
                                       IMenuOptionRepository menuOptionRepository, IContextManager contextManager,
                                       IUrlHelper urlHelper)
        {
            MenuOptionRepository = menuOptionRepository;
            _contextManager = contextManager;
            _urlHelper = urlHelper;
            _userSettings = userSettings;
        }

        [EstablishRoomContext]
        public ActionResult Menus()
        {
            var currentPage = PermaLinkHelper.ReliableSavedPermalink;

            var homeMenu = ApplyNavType(MenuOptionRepository.HomeMenuController);
            var processMenuControllers = MenuOptionRepository.ProcessMenuControllers.Select(ApplyNavType);
            // Null columned options are filtered out, so a menu controller without options adds no
            // column to the result.
            var columnedMenus = GetOptions(homeMenu).Concat(processMenuControllers.Select(GetOptions)).Where(topLevel => topLevel != null);

            // The query is deferred. It runs when the JsonResult serializes it, so the click-count
            // lookups happen at that point.
            var result = columnedMenus
                    .Select(topLevel =>
                            new
                                {
                                    title = topLevel.Text,
                                    headerUrl = topLevel.Url,
                                    headerColor = topLevel.Color,
                                    items = topLevel.AllOptions.Where(item => !item.Spacer)
                                            .Select(item => new
                                                                {
                                                                    key = item.ID,
                                                                    value = item.Text,
                                                                    url = item.Url,
                                                                    color = item.Color,
                                                                    rank = GetRank(item),
                                                                    selected = _contextManager.RoomContext.IsNull && item.ID == currentPage
                                                                })
                                });

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [EstablishRoomContext]
        public ActionResult SidebarMenu()
        {
            // The cast to object makes the URL string the view model; otherwise the View(string,
            // string) overload would take it as a master page name.
            return View("index", (object)_urlHelper.Action("Menus", "SiteNavigator"));
        }

        private static ColumnedMenuOption GetOptions(IColumnedMenuController columnedMenu)
        {
            return columnedMenu.ColumnedMenuOption;
        }

        private int GetRank(MenuOption item)
        {
            // Items without an ID rank 0 and are not looked up in the user settings.
            if (item.ID == null)
                return 0;
            return _userSettings.PageClicksCount(item.ID);
        }

        private static T ApplyNavType<T>(T controller) where T : IMenuController
        {
            // Sets NavType on the given controller and returns it, so the call can sit inside
            // Select.
            controller.NavType = "s";
            return controller;
        }
    }
}
