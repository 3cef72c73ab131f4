/*
 * Builds the sidebar's menu configuration as one JSON object, keyed by section name. GetConfig
 * first points the menu option repository at the page for the requested concept, then reads
 * process, report, feature and admin menus from it. Room entries come from the menu controller
 * factory. Optional entries depend on feature toggles and app settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;


namespace ElviRa.Web.Controllers
{
    public class SidebarController : IceNineController
    {
        /// <summary>
        /// Only _features and _systemSpace are readonly. The other dependencies are assigned once
        /// in the constructor and never changed.
        /// </summary>
        private readonly FeatureToggles _features;
        private IMenuOptionRepository _menuOptionRepository;
        private IMenuControllerFactory _menuControllerFactory;
        private IUrlHelper _urlHelper;
        private ISecurity _security;
        private readonly IEntitySpace _systemSpace;

        public SidebarController(IMenuOptionRepository menuOptionRepository, IMenuControllerFactory menuControllerFactory, IUrlHelper urlHelper,
            ISecurity security, IEntitySpace systemSpace, FeatureToggles features)
        {
            _features = features;
            _menuOptionRepository = menuOptionRepository;
            _menuControllerFactory = menuControllerFactory;
            _urlHelper = urlHelper;
            _security = security;
            _systemSpace = systemSpace;
        }

        [HttpGet]
        public JsonResult GetConfig(string concept = "")
        {
            // The page name is the concept plus "Page", so "Backlog" gives "BacklogPage" and the
            // default empty concept gives "Page".
            string conceptPage = concept + "Page";
            // An unknown page name yields null rather than an exception. The repository is then
            // told there is no current page.
            Page currentPage = _systemSpace.Exists(conceptPage) ? _systemSpace.Get<Page>(conceptPage) : null;
            // SetCurrentPage must run before any menu is read below, because every later
            // repository read follows it.
            _menuOptionRepository.SetCurrentPage(currentPage);
            var processMenus = _menuOptionRepository.ProcessMenus.ToList();
            // Each planning section keeps only the process menus with its exact ID. A section
            // whose menu is absent serializes as an empty list.
            var portfolioMenu = processMenus.Where(menus => menus.ID == "ProcessMenu.Planning.PortfolioPlanning").ToList();
            var productMenu = processMenus.Where(menus => menus.ID == "ProcessMenu.Planning.ProductPlanning").ToList();
            var releaseMenu = processMenus.Where(menus => menus.ID == "ProcessMenu.Planning.ReleasePlanning").ToList();
            var iterationMenu = processMenus.Where(menu => menu.ID == "ProcessMenu.Planning.Team").ToList();

            var portfoliorooms = _menuControllerFactory.Get<IColumnedMenuController>("SidebarRoomsMenu", NavTypeValues.SideBar).ColumnedMenuOption.AllOptions;
            // Only avatar options from the sidebar rooms menu are kept. The filter is lazy and
            // runs when the result is serialized.
            var rooms = portfoliorooms.Where(opt => opt is AvatarMenuOption);

            // The getting-started entry is taken from the main-nav home menu. List.Find returns
            // null when no option has that ID.
            var quickStart = _menuControllerFactory.Get<IColumnedMenuController>("HomeMenu", NavTypeValues.MainNav).ColumnedMenuOption.AllOptions.ToList().Find(opt => opt.ID == "MyHomeEnterpriseGettingStartedPage");
            // The Reports entry below expects at least one report column whose first option
            // exists. A second column, when present, supplies the administration reports;
            // otherwise an empty MenuOption stands in.
            var reports = _menuOptionRepository.ReportsMenu.Columns.ToList();
            var featureMenus = _menuOptionRepository.SidebarMenu.ToList();
            // OkrUrl has three outcomes. When OKR is migrated, it is the Rooms2 okr action.
            // Otherwise it is the configured OKRLink if that link is enabled, and null in every
            // other case. Entries looked up with Find are null when their page ID is missing.
            var menuValues = new Dictionary<string, object>
            {
                { "Rooms", rooms },
                { "Portfolio", portfolioMenu },
                { "Product", productMenu },
                { "Release", releaseMenu },
                { "Iteration", iterationMenu },
                { "Reports", new {
                        AdministrationReports = reports.Count > 1 ? reports[1] : new MenuOption(),
                        ReportCatalog = reports[0],
                        ViewReports = reports[0].Options.ToList()[0],
                }},
                { "Analytics", featureMenus.Find(item => item.ID == "AnalyticsPage")},
                { "AgilitySync", featureMenus.Find(item => item.ID == "AgilitySyncPage")},
                { "Collaboration", new List<string>{}},
                { "Quickstart", quickStart },
                { "About", _urlHelper.DefaultAction("about") },
                { "Admin", _menuOptionRepository.AdminMenu.AllOptions },
                { "OkrUrl", _features.IsOKRMigrated ? _urlHelper.Action("okr", "Rooms2") : (_features.IsOKRLinkEnabled ? _features.OKRLink : null) },
                { "ReleasePlanning", featureMenus.Find(item => item.ID == "ReleasePlanningPage") },
            };

            // The Intelligence key is added only when the dashboard toggle is on and
            // PlatformApiUrl has a value. Otherwise the key is absent, not null.
            if (_features.IsIntelligenceDashboardEnabled) 
                if (AppSettings.PlatformApiUrl.HasValue)
                    menuValues.Add("Intelligence", featureMenus.Find(item => item.ID == "SidebarIntelligencePage"));

            return Json(menuValues);
        }
    }
}
