/*
 * Lets admins turn the analytics integration on or off and sends authorized users to the analytics
 * service through signed logon URLs. Enable and Disable change the injected AnalyticsConfiguration
 * instance, persist it through the config writer, and re-render the Admin partial from it. Go,
 * GoAdHoc and AnalyticsPanel each build an AnalyticsIntegrator from the signing key and identity
 * on the resolved IAnalytics service. Each then hands ToLogonUrl a list of already encoded
 * "name=value" strings. Go and GoAdHoc forward the incoming query string plus Action=Logon, while
 * the panel sends Action=Dashboard with room context. TestConfig instead signs with the key and
 * URL typed into the form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.AgileAnalytics.Integration;
using ElviRa.Localization;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers
{
    public class AnalyticsIntegrationController : IceNineController
    {
        private IAnalytics _analytics;
        private readonly AnalyticsConfiguration _config;
        private readonly IResolver _serviceLocator;
        private readonly ILocalizerResolver _localizer;
        private readonly FeatureGuidanceInstrumentation _featureGuidance;

        /// <summary>
        /// Resolved from the service locator on first access and cached in the field for the life
        /// of this controller instance.
        /// </summary>
        private IAnalytics Analytics { get { return _analytics ?? (_analytics = _serviceLocator.Resolve<IAnalytics>()); } }

        private AnalyticsConfigWriter _analyticsConfigWriter;

        /// <summary>
        /// The setter lets a caller supply the writer; if none was assigned, the getter resolves
        /// one from the service locator on first use and keeps it.
        /// </summary>
        public AnalyticsConfigWriter AnalyticsConfigWriter
        {
            get { return _analyticsConfigWriter ?? (_analyticsConfigWriter = _serviceLocator.Resolve<AnalyticsConfigWriter>()); }
            set { _analyticsConfigWriter = value; }
        }

        public AnalyticsIntegrationController(AnalyticsConfiguration config, IResolver serviceLocator, ILocalizerResolver localizer, FeatureGuidanceInstrumentation featureGuidance)
        {
            _config = config;
            _serviceLocator = serviceLocator;
            _localizer = localizer;
            _featureGuidance = featureGuidance;
        }

        public ActionResult Admin()
        {
            return PartialView("Admin", new AnalyticsConfigurationViewModel(_config));
        }
        
        [HttpPost]
        public ActionResult Enable(AnalyticsConfigurationViewModel model)
        {
            // On validation failure the submitted model is shown again so the typed values stay,
            // and the configuration is neither changed nor saved.
            if (!ModelState.IsValid)
            {
                return PartialView("Admin", model);
            }
            // The injected configuration object itself is changed in place, so the view model
            // built after Save reflects these new values.
            _config.Enabled = true;
            _config.Url = model.Url;
            _config.SigningKey = model.SigningKey;
            _config.Success = true;
            AnalyticsConfigWriter.Save(_config);
            return PartialView("Admin", new AnalyticsConfigurationViewModel(_config));
        }

        [HttpPost]
        public ActionResult Disable()
        {
            // Only Enabled and Success change; the stored Url and SigningKey are kept and saved
            // unchanged.
            _config.Enabled = false;
            _config.Success = true;
            AnalyticsConfigWriter.Save(_config);
            return PartialView("Admin", new AnalyticsConfigurationViewModel(_config));
        }

        public ActionResult Index()
        {
            if (Analytics.IsEnabled)
            {
                return PartialView("Index");
            }
            // Content(null) produces an empty response body, so the caller gets nothing to render
            // while analytics is off.
            return Content(null);
        }
        
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0, NoDelegate = true)]
        public ActionResult Go()
        {
            if (!Analytics.IsEnabled)
            {
                // A localized message is written as the response body in place of a redirect.
                return Content(_localizer.Resolve("Error'AnalyticsDisabled"));
            }
            var integrator = new AnalyticsIntegrator(Analytics.SigningKey)
            {
                UserName = Analytics.Username,
                MemberKey = Analytics.MemberKey,
                ProjectKey = Analytics.ProjectKey
            };
            // The integrator signs with the configured key and the user's name, member key and
            // project key; the parameters are already URL-encoded pairs.
            var url = integrator.ToLogonUrl(Analytics.BaseUrl, BuildAnalyticsParameters());
            return Redirect(url);
        }

        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0, NoDelegate = true)]
        public ActionResult GoAdHoc()
        {
            if (!Analytics.IsEnabled)
            {
                return Content(_localizer.Resolve("Error'AnalyticsDisabled"));
            }
            var integrator = new AnalyticsIntegrator(Analytics.SigningKey)
            {
                UserName = Analytics.Username,
                MemberKey = Analytics.MemberKey,
                ProjectKey = Analytics.ProjectKey
            };
            // WithTrailing('/') is applied to the base URL before "AdHoc" is appended, so the ad
            // hoc page is addressed as a path below the base URL, with the same parameters as Go.
            var url = integrator.ToLogonUrl(Analytics.BaseUrl.WithTrailing('/') + "AdHoc", BuildAnalyticsParameters());
            return Redirect(url);
        }

        private List<string> BuildAnalyticsParameters()
        {
            // Every incoming query string key and value is URL-encoded and joined with '=', e.g.
            // "?team=A B" becomes "team=A+B", because HttpUtility.UrlEncode turns spaces into '+'.
            var parameters = Request.QueryString.Cast<string>().Select(name => HttpUtility.UrlEncode(name) + '=' + HttpUtility.UrlEncode(Request.QueryString[name])).ToList();

            // Appended after the forwarded pairs, so a request that already carries an Action key
            // sends both values.
            parameters.Add("Action=Logon");
            if (_featureGuidance.IsEnabled)
            {
                // The feature guidance instance id is added only while that instrumentation is
                // enabled.
                parameters.Add(("feature-guidance-id=" + HttpUtility.UrlEncode(_featureGuidance.InstanceID)));
            }
            
            return parameters;
        }

        
        [HttpGet]
        [ValidateModelState]
        public ActionResult TestConfig(AnalyticsConfigurationViewModel model)
        {
            // Only the submitted signing key is used, with no user, member or project keys, so the
            // form's settings can be tried before they are saved.
            var integrator = new AnalyticsIntegrator(model.SigningKey);
            ViewData["logonUrl"] = integrator.ToLogonUrl(model.Url, new List<string> {"Action=Test"});
            
            return PartialView("LoadNGo");
        }

        [HttpGet]
        [EstablishRoomContext]
        public ViewResult AnalyticsPanel(AnalyticsContext context)
        {
            // The signed dashboard URL is passed to the view through ViewData under "url".
            ViewData["url"] = PlanningRoomDashboardUrl(context);
            return View();
        }
    
        private string PlanningRoomDashboardUrl(AnalyticsContext context)
        {
            var integrator = new AnalyticsIntegrator(Analytics.SigningKey)
            {
                UserName = Analytics.Username,
                MemberKey = Analytics.MemberKey,
                ProjectKey = Analytics.ProjectKey
            };

            return integrator.ToLogonUrl(Analytics.BaseUrl, BuildDashboardParameters(context));
        }

        private List<string> BuildDashboardParameters(AnalyticsContext context)
        {
            // The string values are URL-encoded, and UrlEncode(null) gives null, which
            // concatenates as empty, so a missing project yields "project=". The integer admin
            // value is formatted directly, e.g. 1 becomes "admin=1".
            var param = new List<string>
                {
                    ("Action=Dashboard"),
                    ("project=" + HttpUtility.UrlEncode(context.project)),
                    ("schedule=" + HttpUtility.UrlEncode(context.schedule)),
                    ("program=" + HttpUtility.UrlEncode(context.program)),
                    ("room=" + HttpUtility.UrlEncode(context.id)),
                    string.Format("admin={0}", context.admin)
                };
            if (_featureGuidance.IsEnabled)
            {
                param.Add(("feature-guidance-id=" + HttpUtility.UrlEncode(_featureGuidance.InstanceID)));
            }
            return param;
        }
    }
}
