// Stand-in for Microsoft.Owin, which no registry restores: written from the web application's
// SignalR Startup (app.Map("/signalr", ...)). Middleware are Func<AppFunc, AppFunc>; Build chains them
// in the order they were added, ending in a 404. Map runs a branch for requests whose path starts
// with the given segment, moving that segment from owin.RequestPath to owin.RequestPathBase.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Microsoft.Owin.Builder
{
	using AppFunc = Func<IDictionary<string, object>, Task>;

	public class AppBuilder : global::Owin.IAppBuilder
	{
		private readonly List<Func<AppFunc, AppFunc>> _middleware = new List<Func<AppFunc, AppFunc>>();

		public AppBuilder() : this(new Dictionary<string, object>(StringComparer.Ordinal)) { }

		private AppBuilder(IDictionary<string, object> properties)
		{
			Properties = properties;
		}

		public IDictionary<string, object> Properties { get; }

		public global::Owin.IAppBuilder Use(object middleware, params object[] args)
		{
			if (middleware is Func<AppFunc, AppFunc> func)
				_middleware.Add(func);
			else
				throw new NotSupportedException("Only Func<AppFunc, AppFunc> middleware is supported: " + middleware?.GetType());
			return this;
		}

		public object Build(Type returnType)
		{
			AppFunc app = env =>
			{
				env["owin.ResponseStatusCode"] = 404;
				return Task.FromResult(0);
			};
			for (var i = _middleware.Count - 1; i >= 0; i--)
				app = _middleware[i](app);
			return app;
		}

		public global::Owin.IAppBuilder New() => new AppBuilder(new Dictionary<string, object>(Properties, StringComparer.Ordinal));
	}
}

namespace Owin
{
	using AppFunc = Func<IDictionary<string, object>, Task>;

	public static class MapExtensions
	{
		public static IAppBuilder Map(this IAppBuilder app, string pathMatch, Action<IAppBuilder> configuration)
		{
			var match = pathMatch.TrimEnd('/');
			var branchBuilder = app.New();
			configuration(branchBuilder);
			var branch = (AppFunc)branchBuilder.Build(typeof(AppFunc));
			Func<AppFunc, AppFunc> middleware = next => env =>
			{
				var path = env.TryGetValue("owin.RequestPath", out var p) ? (string)p : string.Empty;
				if (!path.StartsWith(match, StringComparison.OrdinalIgnoreCase) || (path.Length > match.Length && path[match.Length] != '/'))
					return next(env);
				var pathBase = env.TryGetValue("owin.RequestPathBase", out var b) ? (string)b : string.Empty;
				env["owin.RequestPathBase"] = pathBase + path.Substring(0, match.Length);
				env["owin.RequestPath"] = path.Substring(match.Length);
				return branch(env).ContinueWith(t =>
				{
					env["owin.RequestPathBase"] = pathBase;
					env["owin.RequestPath"] = path;
					return t;
				}).Unwrap();
			};
			return app.Use(middleware);
		}
	}
}
