// Stand-in for MvcContrib's route debugger, which no registry serves: written from its one caller
// (Global.asax, appSetting RewriteRoutesForTesting=true). Every route's handler is replaced by one
// that answers each request with a page telling which routes of the table match the URL and with
// which values, instead of running the matched controller.
using System.Text;
using System.Web;
using System.Web.Routing;

namespace MvcContrib.Routing
{
	public static class RouteDebugger
	{
		public static void RewriteRoutesForTesting(RouteCollection routes)
		{
			using (routes.GetReadLock())
			{
				foreach (var routeBase in routes)
				{
					if (routeBase is Route route)
						route.RouteHandler = new DebugRouteHandler(routes);
				}
			}
		}
	}

	public class DebugRouteHandler : IRouteHandler
	{
		private readonly RouteCollection _routes;

		public DebugRouteHandler(RouteCollection routes)
		{
			_routes = routes;
		}

		public IHttpHandler GetHttpHandler(RequestContext requestContext) => new DebugHttpHandler(_routes, requestContext);
	}

	public class DebugHttpHandler : IHttpHandler
	{
		private readonly RouteCollection _routes;
		private readonly RequestContext _requestContext;

		public DebugHttpHandler(RouteCollection routes, RequestContext requestContext)
		{
			_routes = routes;
			_requestContext = requestContext;
		}

		public bool IsReusable => false;

		public void ProcessRequest(HttpContext context)
		{
			var html = new StringBuilder();
			html.Append("<html><head><title>Route Tester</title></head><body>");
			html.AppendFormat("<h1>Route Tester</h1><p>Url: {0}</p>", HttpUtility.HtmlEncode(context.Request.AppRelativeCurrentExecutionFilePath + context.Request.PathInfo));
			html.Append("<h2>Matched route data</h2><table border=\"1\"><tr><th>Key</th><th>Value</th></tr>");
			foreach (var value in _requestContext.RouteData.Values)
				html.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(value.Key), HttpUtility.HtmlEncode(value.Value?.ToString()));
			html.Append("</table><h2>All routes</h2><table border=\"1\"><tr><th>Matches</th><th>Url</th><th>Defaults</th><th>Constraints</th></tr>");
			var httpContext = _requestContext.HttpContext;
			using (_routes.GetReadLock())
			{
				foreach (var routeBase in _routes)
				{
					var matches = routeBase.GetRouteData(httpContext) != null;
					var route = routeBase as Route;
					html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
						matches,
						HttpUtility.HtmlEncode(route?.Url ?? routeBase.GetType().Name),
						HttpUtility.HtmlEncode(Format(route?.Defaults)),
						HttpUtility.HtmlEncode(Format(route?.Constraints)));
				}
			}
			html.Append("</table></body></html>");
			context.Response.ContentType = "text/html";
			context.Response.Write(html.ToString());
		}

		private static string Format(RouteValueDictionary values)
		{
			if (values == null || values.Count == 0)
				return "(null)";
			var text = new StringBuilder();
			foreach (var value in values)
				text.AppendFormat("{0}={1}, ", value.Key, value.Value);
			return text.ToString(0, text.Length - 2);
		}
	}
}
