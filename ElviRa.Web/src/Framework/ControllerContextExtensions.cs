/*
 * Helpers on MVC contexts: a success check for executed actions, the app-relative virtual path of
 * the current route, and a lookup of a named value across route data, request params and form.
 */
using System.Web;
using System.Web.Mvc;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework {
    public static class ControllerContextExtensions {
        public static bool IsSuccessful(this ActionExecutedContext context) {
            // EmptyResult counts as failure, and so does an error status (400 or above), whether
            // given by an HttpStatusCodeResult or already set on the response.
            var statusResult = context.Result as HttpStatusCodeResult;
            return !(context.Result is EmptyResult)
                && (statusResult == null || statusResult.StatusCode < 400)
                && context.HttpContext.Response.StatusCode < 400;
        }

        public static string GetVirtualPath(this ControllerContext context) {
            // Joins the application path, given a trailing slash, with the path the matched route
            // generates from the current values; e.g. /app and Assets/Show give /app/Assets/Show.
            return VirtualPathUtility.Combine(
                VirtualPathUtility.AppendTrailingSlash(context.HttpContext.Request.ApplicationPath),
                context.RouteData.Route.GetVirtualPath(context.RequestContext, context.RouteData.Values).VirtualPath);
        }

        public static string FindValue(this ControllerContext context, string key) {
            // Route data comes first, then Request.Params, then Request.Form; a blank value at one
            // step falls through to the next, and whatever the form holds, possibly null or blank,
            // is returned last.
            string val = null;
            if (context.RouteData.Values.ContainsKey(key))
                val = context.RouteData.Values[key].ToString();

            if (val.IsBlank())
                val = context.HttpContext.Request.Params[key];

            if (val.IsBlank())
                val = context.HttpContext.Request.Form[key];

            return val;
        }
    }
}
