/*
 * Renders the intelligence dashboard from the service's data. It also renders a not-configured
 * page whose message depends on the feature toggle and on whether platform identity is set up.
 */
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class IntelligenceDashboardController : IceNineController
    {
        private readonly IIntelligenceDashboardService _dashboardService;
        private readonly ILocalizer _localizer;
        private readonly FeatureToggles _featureToggles;

        public IntelligenceDashboardController(
            IIntelligenceDashboardService dashboardService,
            ILocalizer localizer,
            FeatureToggles featureToggles)
        {
            _dashboardService = dashboardService;
            _localizer = localizer;
            _featureToggles = featureToggles;
        }

        public ViewResult IntelligenceDashboard()
        {
            ViewData["dashboardData"] = _dashboardService.GetDashboardData();
            return View();
        }

        public ViewResult NotConfigured()
        {
            // The platform identity message is chosen only when the toggle is on and identity is
            // not configured. With the toggle on and federated auth off, it is chosen; with the
            // toggle off, the general message always is.
            var message = _featureToggles.IsIntelligenceDashboardEnabled && !IsPlatformIdentityConfigured()
                ? _localizer.Resolve("Intelligence'Dashboard'PlatformIdentity'NotConfigured")
                : _localizer.Resolve("Intelligence'Dashboard'NotConfigured");

            ViewData["message"] = message;

            return View();
        }

        private static bool IsPlatformIdentityConfigured()
        {
            // Identity counts as configured only when the federated auth module is enabled and a
            // platform API URL has a value; with the module off, the URL is not checked.
            return Security.IsFederatedAuthModuleEnabled ? AppSettings.PlatformApiUrl.HasValue : false;
        }
    }
}
