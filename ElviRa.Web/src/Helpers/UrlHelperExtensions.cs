/*
 * Adds URL helpers. DefaultAction builds a URL from the route named default-action with the given
 * controller. Both DefaultPage overloads ignore their helper and return the app-absolute path of
 * Default.aspx.
 */
using System.Web;
using ElviRa.Utility;

namespace ElviRa.Web.Helpers
{
    public static class UrlHelperExtensions
    {
        public static string DefaultAction(this System.Web.Mvc.UrlHelper urlHelper, string controller)
        {
            return urlHelper.RouteUrl("default-action", new { controller });
        }

        public static string DefaultPage(this IUrlHelper urlHelper)
        {
            return VirtualPathUtility.ToAbsolute("~/Default.aspx");
        }

        public static string DefaultPage(this System.Web.Mvc.UrlHelper urlHelper)
        {
            return VirtualPathUtility.ToAbsolute("~/Default.aspx");
        }
    }
}
