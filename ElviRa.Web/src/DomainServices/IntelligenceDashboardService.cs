/*
 * Builds the anonymous object the intelligence dashboard client starts from: the primary scope
 * key, a set of resolved UI strings, and the Web API endpoints and links it calls. The link to all
 * dashboards is built from two configuration values. Every string is resolved through the
 * localizer on each call, and nothing is cached here.
 */
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Filters;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    public class IntelligenceDashboardService : IIntelligenceDashboardService {
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        private readonly IProvideConfigurationData _configuration;

        public IntelligenceDashboardService(IContextManager contextManager, ILocalizer localizer, IUrlResolver urlResolver, IFilterMeta filterMeta, IProvideConfigurationData configuration) {
            _contextManager = contextManager;
            _localizer = localizer;
            _urlResolver = urlResolver;
            _configuration = configuration;
        }

        public object GetDashboardData() {
            var platformUrl = _configuration.GetString("PlatformUrl");
            var platformAccountId = _configuration.GetString("PlatformAccountID");
            // With PlatformUrl P and PlatformAccountID A this yields
            // P/accounts/A/analytics/dashboards; string concatenation treats a null value as empty
            // text, so no exception is raised here.
            var seeAllDashboardsUrl = platformUrl + "/accounts/" + platformAccountId + "/analytics/dashboards";

            return new {
                scope = _contextManager.PrimaryScopeContext?.Key,
                data = new {
                    accountName = _localizer.Resolve("CompanyName"),
                    allDashboards = _localizer.Resolve("Intelligence'Dashboard'AllDashboards"),
                    favorites = _localizer.Resolve("Intelligence'Dashboard'Favorites"),
                    title = _localizer.Resolve("Intelligence'Dashboard'Title"),
                    emptyFavoritesTitle = _localizer.Resolve("Intelligence'Dashboard'EmptyFavorite'Title"),
                    emptyFavoritesSubtitle = _localizer.Resolve("Intelligence'Dashboard'EmptyFavorite'SubTitle"),
                    filterByNameInputPlaceholder = _localizer.Resolve("Intelligence'Dashboard'FilterByName"),
                    openDashboardButtonText = _localizer.Resolve("Intelligence'Dashboard'Button'OpenDashboard"),
                    addToFavoritesText = _localizer.Resolve("Intelligence'Dashboard'AddToFavorite"),
                    removeFromFavoritesText = _localizer.Resolve("Intelligence'Dashboard'RemoveFromFavorite"),
                    manageMyDashboardsButtonText = _localizer.Resolve("Intelligence'Dashboard'Button'ManageDashboards"),
                    favoriteMessage = _localizer.Resolve("Intelligence'Dashboard'Favorite'Message"),
                    unfavoriteMessage = _localizer.Resolve("Intelligence'Dashboard'Unfavorite'Message"),
                    helpButtonText = _localizer.Resolve("Intelligence'Dashboard'Button'Help"),
                    helpButtonTitle = _localizer.Resolve("Intelligence'Dashboard'Button'Help'Title"),
                    helpButtonTitleUnavailable = _localizer.Resolve("Intelligence'Dashboard'Button'Help'TitleUnavailable")
                },
                urls = new {
                    dashboardDataUrl = _urlResolver.WebApi("GetDashboardData"),
                    getMstrLoginTokenUrl = _urlResolver.WebApi("GetMstrLoginToken"),
                    favoriteDashboardUrl = _urlResolver.WebApi("FavoriteDashboard"),
                    unfavoriteDashboardUrl = _urlResolver.WebApi("UnfavoriteDashboard"),
                    dashboardHelpContentUrl = _urlResolver.WebApi("GetDashboardHelpContent"),
                    emptyFavoritesImage = PathHelpers.ImagePath("svg-large/favorites-empty-state.svg"),
                    dashboardsUrl = seeAllDashboardsUrl
                }
            };
        }
    }
}
