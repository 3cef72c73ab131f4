/*
 * While the landing page processor says it should be shown, redirects requests this filter guards
 * to the LandingPage action, first logging in with the registration API credentials from licensing
 * settings if nobody is logged in.
 */
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Licensing;

namespace ElviRa.Web.Framework {
    public class EnsureLandingPageIsVisitedAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if(LandingPageProcessor.ShowLandingPage)
            {
                // A SecurityException from the login is swallowed before the redirect is set, so
                // the request then continues normally.
                try
                {
                    if (!Security.IsLoggedIn)
                        Security.Login(LicensingSettings.GetConfigurationValue(Licensing.Managers.ConfigurationKey.RegistrationApiUsername), LicensingSettings.GetConfigurationValue(Licensing.Managers.ConfigurationKey.RegistrationApiPassword), false);
                    filterContext.Result = new RedirectToRouteResult("default-action", new RouteValueDictionary(new { action = "LandingPage" }));
                }
                catch (SecurityException) { }
            }
        }
    }
}
