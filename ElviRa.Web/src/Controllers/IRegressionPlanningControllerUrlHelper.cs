/*
 * Wraps MVC URL generation with an explicit ControllerContext, for action URLs with or without
 * route values and for named routes.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Controllers;

public interface IRegressionPlanningControllerUrlHelper
{
    string Action(ControllerContext context, string action, string controller);
    string Action(ControllerContext context, string action, string controller, object routeValues);
    string RouteUrl(ControllerContext context, string routeName);
}
