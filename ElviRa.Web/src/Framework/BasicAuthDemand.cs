/*
 * Returns a 401 challenge that asks the client for HTTP Basic credentials, with the realm set to
 * the application's absolute root URL.
 */
namespace ElviRa.Web.Framework {
    using System.Web;
    using System.Web.Mvc;

    public class BasicAuthDemand : HttpUnauthorizedResult {
        public override void ExecuteResult(ControllerContext context) {
            base.ExecuteResult(context);
            // Keeps IIS from swapping in its own custom error page for this 401.
            context.HttpContext.Response.TrySkipIisCustomErrors = true;

            context.HttpContext.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + GetRealm(context.HttpContext.Request) + "\"");
        }

        private static string GetRealm(HttpRequestBase request) {
            // Scheme, host, port and application path are combined, so an app under /app gives a
            // realm ending in /app.
            var uri = new System.UriBuilder(request.Url.Scheme, request.Url.Host, request.Url.Port, request.ApplicationPath);
            return uri.Uri.AbsoluteUri;
        }
    }
}
