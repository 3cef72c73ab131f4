/*
 * Builds the configuration object for the application shell. All three public overloads go through
 * GetAppShellConfigBase and then attach a project bar or room config view model along with the
 * concept. The base method looks up a Page named after the concept in the system entity space and
 * hands it to the menu option repository before reading that repository's menus. It then fills a
 * dictionary of named URLs and reads the access-token cookie from the current request, so it must
 * run inside an HTTP request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;
using ElviRa.DocumentStorage;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class AppShellConfigProvider : IAppShellConfigProvider
    {
        private ISkin _skin;
        private IUrlHelper _urlHelper;
        private IMenuControllerFactory _menuControllerFactory;
        private IMenuOptionRepository _menuOptionRepository;
        private readonly IUserSettingsService _userSettings;
        private readonly IServices _services;
        private readonly IEntitySpace _systemSpace;
        private readonly IBannerMessageService _bannerMessageService;

        public AppShellConfigProvider(
            IMenuOptionRepository menuOptionRepository,
            IMenuControllerFactory menuControllerFactory,
            IUrlHelper urlHelper,
            ISkin skin,
            IUserSettingsService userSettings,
            IServices services,
            IEntitySpace systemSpace,
            IBannerMessageService bannerMessageService)
        {
            _menuControllerFactory = menuControllerFactory;
            _menuOptionRepository = menuOptionRepository;
            _urlHelper = urlHelper;
            _skin = skin;
            _userSettings = userSettings;
            _services = services;
            _systemSpace = systemSpace;
            _bannerMessageService = bannerMessageService;
        }

        /// <summary>
        /// Concept stays unset on this path. Only the two overloads below assign it.
        /// </summary>
        public AlvoTiaAppshellConfig GetAppShellConfig(string concept = "")
        {
            return GetAppShellConfigBase(concept);
        }

        /// <summary>
        /// Same base result, with the project bar view model attached.
        /// </summary>
        public AlvoTiaAppshellConfig GetAppShellConfig(ProjectBarViewModel projectBar, string concept)
        {
            var config = GetAppShellConfigBase(concept);
            config.ProjectBar = projectBar;
            config.Concept = concept;
            return config;
        }

        /// <summary>
        /// Same base result, with the room config view model attached instead of a project bar.
        /// </summary>
        public AlvoTiaAppshellConfig GetAppShellConfig(RoomConfigViewModel roomConfig, string concept)
        {
            var config = GetAppShellConfigBase(concept);
            config.Concept = concept;
            config.RoomConfig = roomConfig;
            return config;
        }
        


        private AlvoTiaAppshellConfig GetAppShellConfigBase(string concept = "")
        {
            var config = new AlvoTiaAppshellConfig();
            // For example, concept "Backlog" gives "BacklogPage", and the default empty concept
            // gives just "Page".
            string pageName = concept + "Page";
            // Exists is checked first so that a missing page yields null instead of a Get call.
            // Null is then passed on to SetCurrentPage.
            Page page = _systemSpace.Exists(pageName) ? _systemSpace.Get<Page>(pageName) : null;
            // This runs before MemberMenu and HomeMenu are read from the same repository further
            // down.
            _menuOptionRepository.SetCurrentPage(page);


            // Values come from four sources: MVC actions through the URL helper (navConfigUrl also
            // carries the concept as a route value), permalink helpers, a skin-resolved image, and
            // the PlatformApiUrl app setting.
            config.Urls = new Dictionary<string, string>()
             {
                 { "navConfigUrl",            _urlHelper.Action("GetConfig",                "Sidebar",        new RouteValueDictionary(new { concept }))},
                 { "recentChangesData",       _urlHelper.Action("Get",                      "MyRecentChanges" ) },
                 { "gettingStartedPage",      PermaLinkHelper.GetURL("MyHomeEnterpriseGettingStartedPage") },
                 { "portfolioTree",           PermaLinkHelper.GetV1Url("EpicsPortfolioPlanningPage").FullUri.AbsoluteUri },
                 { "backlog",                 PermaLinkHelper.GetV1Url("PrimaryBacklogPage").FullUri.AbsoluteUri },
               
                 { "ridingRocketSvg",         _skin.ResolveImage("riding-rocket.svg")},
                 { "searchURL",               _urlHelper.Action("search",                   "Search" )},
                 { "addNewMenuItemsURL",      _urlHelper.Action("GetMenuItems",             "AddNewAsset" )},
                 { "advancedSearchUrl",       _urlHelper.Action("Advanced",                 "Search" )},
                 { "advancedSearchDeletedUrl",_urlHelper.Action("Deleted",                  "Search" )},
                 { "findProjectSelectURL",    _urlHelper.Action("Find",                     "ProjectSelect" )},
                 { "saveProjectSelectURL",    _urlHelper.Action("Save",                     "ProjectSelect" )},
                 { "getDataProjectSelectURL", _urlHelper.Action("GetData",                  "ProjectSelect" )},
                 { "conversationsDataURL",    _urlHelper.Action("GetConversationsData",     "Conversation" )},
                 { "sidebarTeamRoomsPage",    PermaLinkHelper.GetURL("SidebarTeamRoomsPage") },
                 { "sidebarPlanningRoomsPage",PermaLinkHelper.GetURL("SidebarPlanningRoomsPage")},
                 { "projectAdminPage",        PermaLinkHelper.GetURL("ProjectAdminPage")},
                 { "helpMenuURL",             _urlHelper.Action("HelpMenuData",             "HelpMenu")},
                 { "savedViewsData",         _urlHelper.Action("GetSavedViewsData",       "SavedViews")},
                 { "myRoomUrl",               PermaLinkHelper.GetURL("MyRoomPage")},
                 { "invalidateBasicAuth",     _urlHelper.Action("InvalidateBasicAuth",    "Account")},
                 { "platformApiUrl",          (string)AppSettings.PlatformApiUrl } 
             };
            
            // Yields null when the instance-specific OIDC access-token cookie is absent, because
            // of the null-conditional access. HttpContext.Current must be non-null.
            config.AccessToken = HttpContext.Current.Request.Cookies.Get(OidcKnownConfig.AccessTokenCookie)?.Value; 
            config.MemberMenu = _menuOptionRepository.MemberMenu;
            // Keeps only the home-menu options whose ID is exactly MyInboxPage or
            // MySubscriptionsPage, in HomeMenu's order.
            config.MessagesMenu = _menuOptionRepository.HomeMenu.AllOptions.Where(opt => opt.ID == "MyInboxPage" || opt.ID == "MySubscriptionsPage");
            // Built from the user settings service and the logged-in member's token.
            config.NotificationSettings = new NotificationsIconViewModel(_userSettings, _services.LoggedIn.Token);
            config.BannerMessage = _bannerMessageService.GetBannerMessage();
            return config;
        }
    }
}
