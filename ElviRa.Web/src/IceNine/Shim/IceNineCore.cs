using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.Search;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Framework;
using ElviRa.Web.Framework.ModelBinders;
using System;

namespace ElviRa.Web.IceNine.Shim {
	/// <summary>
	/// Configures the web server to use network routable routing.
	/// </summary>
	internal static class IceNineCore {

		/// <summary>
		/// Installs the custom controller factory before any route or filter is registered, so
		/// every request resolved through the routes below is built by it.
		/// </summary>
		public static void Configure() {
			ControllerBuilder.Current.SetControllerFactory(IceNineControllerFactory.Instance);

			var definition = Locator.Resolve<ITypeDefinition>();
			FilterProviders.Providers.Add(new IceNineControllerFilterProvider(definition));
			// Routes are added in one pass here; MapThese itself decides where the ignore routes
			// fall among them.
			MapThese(RouteTable.Routes);

			// Add the Razor view engine.
			ViewEngines.Engines.Add(new RazorViewEngine());

			// One binder instance serves both DateTime and nullable DateTime, so both bind the
			// same ISO 8601 format.
			var iSoDateTimeBinder = new Iso8601DateTimeBinder();
			ModelBinders.Binders.Add(typeof(DateTime), iSoDateTimeBinder);
			ModelBinders.Binders.Add(typeof(DateTime?), iSoDateTimeBinder);
			// A request value that does not bind to SearchRequestShow falls back to Open,
			// as the constructor argument supplies it.
			ModelBinders.Binders.Add(typeof(SearchRequestShow), new EnumModelBinder<SearchRequestShow>(SearchRequestShow.Open));
			ModelBinders.Binders.Add(typeof(SearchRequestAssetType), new EnumModelBinder<SearchRequestAssetType>(SearchRequestAssetType.AllItems));
			ModelBinders.Binders.Add(typeof(Duration), new DurationModelBinder());
			ModelBinders.Binders.Add(typeof(OidCollection), new OidCollectionModelBinder());
			ModelBinderProviders.BinderProviders.Add(new ActivityStreamRequestModelBinderProvider());
			ModelBinderProviders.BinderProviders.Add(new StreamRequestModelBinderProvider());
		}

		/// <summary>
		/// Order is significant.  Check comments below.
		/// </summary>
		/// <param name="routes"></param>
		private static void IgnoreThese(RouteCollection routes) {
			// Proxy to the V1.exe server.
			routes.IgnoreRoute("{resource}.v1/{*pathInfo}");

			// Allow static image requests to path through
			routes.IgnoreRoute("{resource}.img/{*pathInfo}");
		}

		/// <summary>
		/// Adds these routes to the collection manager.  Order is significant.  
		/// The routes will be execute in the order added, so come up with shortest,
		/// most specific routes (like there should be a route pointing
		/// directly to index instead of going though Home.
		/// </summary>
		/// <param name="routes"></param>
		private static void MapThese(RouteCollection routes) {
			// The plugins route must come before roomviewbaseurl, or TeamRoom.mvc/x/plugins/y
			// would be taken by that generic three-segment pattern.
			routes.MapRoute(
				"teamroompluginsurl",
				"TeamRoom.mvc/{roomcontext}/plugins/{instanceid}",
				new { controller = "TeamRoomPlugins", action = "Index", id = UrlParameter.Optional }
			);

			// The regex limits this three-segment pattern to TeamRoom, PlanningRoom and Rooms, so
			// other controllers fall through to later routes.
			routes.MapRoute(
				"roomviewbaseurl",
				"{controller}.mvc/{action}/{id}",
				null,
				new { controller = "^((Team|Planning)Room)|Rooms$" } // have to use a regex constraint here
			);

			routes.MapRoute(
				"teamroompluginregistionurl",
				"TeamRoomPluginRegistration.mvc/index/{id}",
				new { controller = "TeamRoomPluginRegistration", action = "Index" } 
			);

			// TeamRoom.mvc/Add has two segments, so the three-segment roomviewbaseurl above does
			// not capture it.
			routes.MapRoute(
				"teamroompanelsinstallurl",
				"TeamRoom.mvc/Add",
				new { controller = "TeamRoomPanels", action = "Add" } 
			);

			routes.MapRoute(
				"teamroompanelsremoveurl",
				"TeamRoom.mvc/Remove",
				new { controller = "TeamRoomPanels", action = "Remove" } 
			);

			// These .v1 routes are mapped before IgnoreThese, because the ignore route for
			// {resource}.v1 would otherwise stop them from ever matching.
			routes.MapRoute(
				"conversations-action",
				"conversations.v1/{action}",
				new { controller = "expression" }
			);
			
			routes.MapRoute(
				"api",
				"api.v1/{action}",
				new { controller = "RoadmappingIntegration" }
			);

			// Some of these need to come before the next Ignore route.
			IgnoreThese(routes);
			
			routes.MapRoute(
				"Story-routing",
				"story.mvc/{action}",
				new { controller = "Story" }
			);

			routes.MapRoute(
				"Defect-routing",
				"defect.mvc/{action}",
				new { controller = "Defect" }
			);

			routes.MapRoute(
				"StoryTemplate-routing",
				"storytemplate.mvc/{action}",
				new { controller = "Story" }
			);

			routes.MapRoute(
				"DefectTemplate-routing",
				"defecttemplate.mvc/{action}",
				new { controller = "Defect" }
			);

			// Routing in MVC takes the first match, so published.mvc/data would hit this route
			// with id "data" only when data carries no further segment; the fixed-prefix routes
			// below need more segments.
			routes.MapRoute(
				"published-routing-view",
				"published.mvc/{id}",
				new { controller = "Published", action = "Index" }
			);

			routes.MapRoute(
				"published-routing-data",
				"published.mvc/data/{id}",
				new { controller = "Published", action = "Data" }
			);

			routes.MapRoute(
				"published-routing-revision",
				"published.mvc/revision/{id}/{revision}",
				new { controller = "Published", action="Revision" }
			);

			routes.MapRoute(
				"published-routing-published-payload",
				"published.mvc/payload/{id}",
				new { controller = "Published", action="GetRoadmapPayload" }
			);

			routes.MapRoute(
				"published-routing-published-payload-revision",
				"published.mvc/payload/{id}/{revision}",
				new { controller = "Published", action="GetRoadmapPayload"}
			);

			// Any single segment under Roadmap.mvc is sent to LegacySunset; the value of ignoreme
			// is not used for routing.
			routes.MapRoute(
				"roadmapping-legacy-index-routing",
				"Roadmap.mvc/{ignoreme}",
				new { controller = "Roadmapping", action="LegacySunset"}
			);

			routes.MapRoute(
				"roadmapping-legacy-publish-routing",
				"Publication.mvc/View",
				new { controller = "Roadmapping", action="LegacySunset"}
			);

		    // The catch-all pathInfo sends every path under rooms2.mvc to the single Index action.
		    routes.MapRoute(
		        "Rooms2",
		        "rooms2.mvc/{*pathInfo}",
                new { controller = "Rooms2", action = "Index" }
		    );

			// The generic routes go last so that every specific route above gets the first chance
			// to match.
			routes.MapRoute(
				"fully-qualified",
				"{controller}.mvc/{action}"
			);

			routes.MapRoute(
				"default-action",
				"{controller}.mvc",
				new { action = "index" }
			);
		}
	}
}
