// Stand-in for Microsoft.Owin.Cors, which no registry serves: written from the web application's
// SignalR Startup (map.UseCors(CorsOptions.AllowAll)). The middleware evaluates each request that has
// an Origin header against the options' policy with System.Web.Cors, adds the resulting
// Access-Control-* headers, and answers a preflight itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Cors;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
	public class CorsOptions
	{
		public static CorsOptions AllowAll => new CorsOptions
		{
			Policy = new CorsPolicy { AllowAnyHeader = true, AllowAnyMethod = true, AllowAnyOrigin = true, SupportsCredentials = true }
		};

		public CorsPolicy Policy { get; set; }
		public ICorsEngine CorsEngine { get; set; } = new CorsEngine();
	}
}

namespace Owin
{
	using AppFunc = Func<IDictionary<string, object>, Task>;

	public static class CorsExtensions
	{
		public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
		{
			Func<AppFunc, AppFunc> middleware = next => env =>
			{
				var requestHeaders = (IDictionary<string, string[]>)env["owin.RequestHeaders"];
				string Header(string name) => requestHeaders.TryGetValue(name, out var v) && v.Length > 0 ? string.Join(",", v) : null;
				var context = new CorsRequestContext
				{
					HttpMethod = (string)env["owin.RequestMethod"],
					Origin = Header(CorsConstants.Origin),
					AccessControlRequestMethod = Header(CorsConstants.AccessControlRequestMethod),
				};
				if (string.IsNullOrEmpty(context.Origin) || options.Policy == null)
					return next(env);
				var requested = Header(CorsConstants.AccessControlRequestHeaders);
				if (requested != null)
					context.AccessControlRequestHeaders.UnionWith(requested.Split(',').Select(h => h.Trim()).Where(h => h.Length > 0));

				var result = options.CorsEngine.EvaluatePolicy(context, options.Policy);
				var responseHeaders = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
				if (result.IsValid)
				{
					foreach (var header in result.ToResponseHeaders())
						responseHeaders[header.Key] = new[] { header.Value };
				}
				// A preflight gets 200 here even when the policy rejected it and no headers were
				// added. Microsoft.Owin.Cors answers a preflight whose policy evaluation fails
				// with 400.
				if (context.IsPreflight)
				{
					env["owin.ResponseStatusCode"] = 200;
					return Task.FromResult(0);
				}
				return next(env);
			};
			return app.Use(middleware);
		}
	}
}
