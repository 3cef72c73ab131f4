/*
 * Builds action and route URLs for RegressionPlanningController behind an interface. Each method
 * gets a UrlHelper from the given controller context and forwards to the matching UrlHelper call.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace ElviRa.Web.Controllers
{
    public class RegressionPlanningControllerUrlHelper : IRegressionPlanningControllerUrlHelper
    {
        public string Action(ControllerContext context, string action, string controller)
        {
            return GetUrlHelper(context).Action(action, controller);
        }

        public string Action(ControllerContext context, string action, string controller, object routeValues)
        {
            return GetUrlHelper(context).Action(action, controller, routeValues);
        }

        public string RouteUrl(ControllerContext context, string routeName)
        {
            return GetUrlHelper(context).RouteUrl(routeName);
        }

        /// <summary>
        /// Reuses the Url helper of an MVC Controller; for any other controller type it creates a
        /// new UrlHelper from the request context.
        /// </summary>
        private static UrlHelper GetUrlHelper(ControllerContext context)
        {
            var controller = context.Controller;
            return controller is Controller
                       ? ((Controller)controller).Url
                       : new UrlHelper(context.RequestContext);
        }
    }
}
