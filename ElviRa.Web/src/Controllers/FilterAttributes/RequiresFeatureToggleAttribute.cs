/*
 * Filters an MVC action so that it returns 404 when the named feature is off according to
 * FeatureToggles.IsFeatureEnabled. Because that method returns true for any unlisted name, a name
 * it doesn't recognise never blocks the action.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers.FilterAttributes
{
    /// <summary>
    /// use this attribute to flag feature-toggled controller actions and to redirect to NotFound (aka 404) when needed
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class RequiresFeatureToggleAttribute : ActionFilterAttribute
    {
        private readonly FeatureToggles _featureToggles;
        private string FeatureName { get; set; }

        public RequiresFeatureToggleAttribute(String featureName)
        {
            FeatureName = featureName;
            // The toggles are resolved once, when the attribute is constructed, not on each
            // request.
            _featureToggles = Locator.Resolve<FeatureToggles>();
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!_featureToggles.IsFeatureEnabled(FeatureName))
            {
                // Assigning Result stops the action from running and sends the 404 instead.
                filterContext.Result = new HttpNotFoundResult();
            }
        }
    }
}
