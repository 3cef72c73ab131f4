/*
 * Builds the help menu shown in the top bar and turns help topics into help URLs. The menu is
 * built once per controller instance, on the first read of HelpMenu, and has two entries. The
 * first is a contextual help link, whose key comes from the current route's controller or else
 * from the "menu" query-string value. The second is an about entry, whose description key includes
 * the edition and version. HelpMenuData sends any topic through the same help path service and
 * returns the URL as JSON.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Models.UtilityBar;

namespace ElviRa.Web.Controllers
{
    public class HelpMenuController : IceNineController
    {
        private readonly IApplicationSettings _appSettings;
        private readonly IHelpPathService _helpPathService;
        private readonly ILocalizer _loc;
        private readonly ISecurity _security;
        private readonly IUrlHelper _urlHelper;
        /// <summary>
        /// Because of Lazy, CreateHelpMenu runs during an action rather than in the constructor,
        /// and at most once per instance; this matters because it reads Request through
        /// ContextualHelpKey.
        /// </summary>
        private readonly Lazy<MenuOption> _helpMenu;

        private MenuOption HelpMenu { get { return _helpMenu.Value; } }

        public HelpMenuController(ISecurity security, IUrlHelper urlHelper, 
                                  IHelpPathService helpPathService, ILocalizer loc,
                                  IApplicationSettings appSettings)
        {
            _appSettings = appSettings;
            _helpPathService = helpPathService;
            _loc = loc;
            _security = security;
            _urlHelper = urlHelper;
            _helpMenu = new Lazy<MenuOption>(CreateHelpMenu);
        }

        [AllowCollaboratorAccess(true)]
        public ActionResult GetHelpMenu()
        {
            var viewModel = new HelpMenuViewModel
                            {
                                HelpMenu = HelpMenu
                            };
            // The full path is given because the partial lives under the TopBar views folder, not
            // this controller's own folder.
            return View("~/Views/TopBar/_HelpMenu.cshtml", viewModel);
        }

        public JsonResult HelpMenuData(string topic)
        {
            return Json(_helpPathService.HelpUrl(topic));
        }

        /* Helpers */

        private MenuOption CreateHelpMenu()
        {
            var about = new AboutViewModel(_security.IsLoggedIn, _appSettings);
        
            var menu = new MenuOption { Text = _loc.Resolve("Title'Help"), IconName = "help"};
            menu.AddOption(new MenuOption
            {
                Url = GetContextualHelpUrl(),
                DisplayMode = DisplayMode.NewWindow,
                Text = _loc.Resolve("Menu'Quick'Help"),
                IconName = "help",
                Description = _loc.Resolve("Menu'Quick'Help'Description"),
                CssClass = "help"
            });
            menu.AddOption(new MenuOption
            {
                Url = _urlHelper.DefaultAction("about"),
                Text = _loc.Resolve("Menu'Quick'AboutProduct"),
                IconName = "info",
                Description = _loc.Resolve("Menu'Quick'AboutProduct'Description'" + about.Edition + "'" + about.Version),
                DisplayMode = DisplayMode.Modal
            });

            return menu;
        }

        private string GetContextualHelpUrl()
        {
            return _helpPathService.HelpUrl(ContextualHelpKey());
        }

        /// <summary>
        /// The route controller wins unless it is MetaRender, so a route for controller "Release"
        /// gives "Release.mvc". With no route values, or for MetaRender, "?menu=Foo" gives
        /// "menu=Foo". With neither, the key stays the empty string.
        /// </summary>
        private string ContextualHelpKey()
        {
            var key = "";
            if (Request.RequestContext.RouteData.Values.Count > 0)
            {
                var controller = Request.RequestContext.RouteData.Values["controller"];
                if (!controller.Equals("MetaRender"))
                {
                    key = controller + ".mvc";
                    return key;
                }
            }

            if (Request.QueryString.HasKeys())
            {
                var menu = Request.QueryString["menu"];
                if (!string.IsNullOrEmpty(menu))
                {
                    key = "menu=" + menu;
                }
            }

            return key;
        }
    }
}
