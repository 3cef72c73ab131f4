/*
 * Two MVC action filters tied to LandingPageProcessor.ShowLandingPage. One sends users away from
 * the landing page once it no longer applies. The other confines users to the required landing
 * action while it does apply.
 */
using System;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Models.Framework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    class LandingPageAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Once the landing page is no longer shown, the action is skipped and the user is
            // redirected to the URL built by V1Url.
            if (LandingPageProcessor.ShowLandingPage == false)
            {
                filterContext.Result = new RedirectResult(new V1Url().ToString());
            }
        }
    }

    class EnforceCorrectLandingPageAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // While the landing page is required, any other action name returns 404. The route
            // action name is compared with RequiredLandingPageAction ignoring case.
            if (LandingPageProcessor.ShowLandingPage && !LandingPageController.RequiredLandingPageAction.EqualsIgnoringCase((string)filterContext.RouteData.Values["Action"]))
            {
                filterContext.Result = new HttpNotFoundResult();
            }
        }
    }
}
