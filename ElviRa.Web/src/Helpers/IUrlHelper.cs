/*
 * MVC URL helper: builds action, route and HTTP route URLs, CSS paths, a controller's default
 * action and action links. Route values can be an anonymous object or a dictionary.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace ElviRa.Web.Helpers
{
    public interface IUrlHelper
    {
        string Action(string actionName, string controllerName);
        string Action(string actionName, string controllerName, object routeValues);
        string Action(string actionName, string controllerName, IDictionary<string, object> routeValues);
        /// <summary>
        /// Action, controller and route values are taken from a call such as c => c.LogIn(url).
        /// </summary>
        string Action<TController>(System.Linq.Expressions.Expression<System.Action<TController>> action);
        string RouteUrl(string routeName);
        string RouteUrl(string routeName, object routeValues);
        string CssPath(string path);
        string HttpRouteUrl(string routeName, object routeValues);
        string DefaultAction(string controller);
        /// <summary>
        /// Returns an MvcHtmlString, so Razor writes the anchor markup without encoding it again.
        /// </summary>
        MvcHtmlString ActionLink(string linkText, string actionName, string controllerName, object routeValues, IDictionary<string, object> htmlAttributes);
    }
}
