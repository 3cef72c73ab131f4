/*
 * Serves the home area. Page renders its view with no model. Index asks the injected menu
 * controller factory for the main-nav home menu and renders only its columned option as the
 * sidebar menu partial.
 */
using System;
using System.Web.Mvc;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class MyHomeController : IceNineController
    {
        public IMenuControllerFactory ControllerFactory { get; }
        public IEntitySpace SystemSpace { get; }
        public IMenuOptionRepository MenuOptionRepository { get; }

        public MyHomeController(IMenuControllerFactory controllerFactory, IEntitySpace _systemSpace)
        {
            ControllerFactory = controllerFactory;
            SystemSpace = _systemSpace;
        }

        public ViewResult Page()
        {
            return View();
        }

        public ActionResult Index()
        {
            var _resources = Locator.Resolve<IEntitySpaceManager>();
            // The menu is found by the name "HomeMenu" and the main-nav type. The partial receives
            // ColumnedMenuOption, not the controller.
            var menu = ControllerFactory.Get<IColumnedMenuController>("HomeMenu", NavTypeValues.MainNav);
            return PartialView("_sidebar_menu", menu.ColumnedMenuOption);
        }
    }
}
