/*
 * Configures Web API at startup: it narrows which types count as controllers, maps attribute
 * routes and then named routes under api/, keeps a single resolved JSON formatter, and plugs in
 * StructureMap resolution, a CSRF filter provider and unhandled-exception logging and handling,
 * all on the one HttpConfiguration passed in.
 */
namespace ElviRa.Web {
	using System;
	using System.Collections.Generic;
	using System.Net.Http.Formatting;
	using System.Web;
	using System.Web.Http;
	using System.Web.Http.Controllers;
	using System.Web.Http.Dependencies;
	using System.Web.Http.Dispatcher;
	using System.Web.Http.ExceptionHandling;
	using System.Web.Http.Filters;

	using ServiceLocator;
	using Framework;
	using WebApi;

	using StructureMap;

	public static class WebApiConfig {
		public static void Register(HttpConfiguration configuration) {
			// The controller scan reads every type in bin; on Mono a type whose base is missing from its
			// framework (ElviRa.Module's SAML library) throws TypeLoadException there, and such a type is no controller.
			configuration.Services.Replace(typeof(IHttpControllerTypeResolver), new DefaultHttpControllerTypeResolver(t => {
				// A type counts as a controller only if it is a public, concrete class
				// implementing IHttpController whose name ends in Controller in any letter case,
				// so reportsapicontroller qualifies too.
				try { return t.IsClass && t.IsVisible && !t.IsAbstract && typeof(IHttpController).IsAssignableFrom(t) && t.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase); }
				catch (TypeLoadException) { return false; }
			}));
			// Attribute routes enter the route table ahead of the named routes below, so an action
			// with its own route attribute matches first.
			configuration.MapHttpAttributeRoutes();
			var routes = configuration.Routes;
			// for activity stream service
			routes.MapHttpRoute(
				"ActivityStream",
				"api/ActivityStream/{streamName}/",
				new {controller = "ActivityStream", action = "GetActivityStream"}
			);
			// This template needs one more segment than the one above, so
			// api/ActivityStream/mine/count reaches GetActivityCount while api/ActivityStream/mine
			// reaches GetActivityStream.
			routes.MapHttpRoute(
				"ActivityStreamCount",
				"api/ActivityStream/{streamName}/count",
				new {controller = "ActivityStream", action = "GetActivityCount"}
			);
			// for reports service
			routes.MapHttpRoute(
				"ReportsApi",
				"api/Reports/{report}",
				new {controller = "ReportsApi", action = "Query"}
			);
			routes.MapHttpRoute(
				"ReportFilterStore",
				"api/ReportFilter/Store",
				new {controller = "ReportFilter", action = "StoreUserFilters"}
			);
			routes.MapHttpRoute(
				"ReportFilterRetrieve",
				"api/ReportFilter/Retrieve",
				new {controller = "ReportFilter", action = "RetrieveUserFilters"}
			);
			routes.MapHttpRoute(
				"CustomFieldOrder",
				"api/CustomFieldOrder/Save",
				new {controller = "CustomFieldOrder", action = "SaveCustomFieldOrder"}
			);
			// for scorecard service
			routes.MapHttpRoute(
				"Scorecard",
				"api/Reports/Scorecard/{oid}/{assetType}",
				new {controller = "ReportsApi", action = "QueryScorecard", assetType = RouteParameter.Optional}
			);
			// for report configuration
			routes.MapHttpRoute(
				"ReportConfiguration",
				"api/ReportConfiguration",
				new {controller = "ReportConfiguration", action = "GetConfiguration"}
			);
			// Localization
			routes.MapHttpRoute(
				"LocalizationApi",
				"api/Localization",
				new {controller = "Localization", action = "Api"}
			);
			// For quick suggestions
			routes.MapHttpRoute(
				"QuickSuggestion",
				"api/QuickSuggestion/{assetOid}/{relationToken}",
				new {controller = "QuickSuggestion", action = "Fetch"}
			);
			// for valid values
			routes.MapHttpRoute(
				"ValidValues",
				"api/ValidValues/{relation}/",
				new {controller = "ValidValues", action = "Retrieve"});
			// A URL such as api/ValidValues/Story/1234/Owner has too many segments for the
			// one-parameter route above, so it falls through to RetrieveForExistingAsset.
			routes.MapHttpRoute(
				"ValidValuesForAsset",
				"api/ValidValues/{assetType}/{id}/{relation}",
				new {controller = "ValidValues", action = "RetrieveForExistingAsset"});
			// Delivery Insights proxy
			routes.MapHttpRoute(
				"DeliveryInsightsProxy",
				"api/DeliveryInsightsProxy/{*path}",
				new {controller = "DeliveryInsightsProxy"}
			);
			// Continuum proxy
			routes.MapHttpRoute(
				"ContinuumProxy",
				"api/ContinuumProxy/{*path}",
				new {controller = "ContinuumProxy"}
			);

			var formatters = configuration.Formatters;
			// setup JsonFormatter
			formatters.Remove(formatters.XmlFormatter);
			// Removing the stock JSON formatter before inserting at index 0 leaves one JSON
			// formatter, first in line, so negotiation and body reading use the resolved
			// serializer settings.
			formatters.Remove(formatters.JsonFormatter);
			formatters.Insert(0, Locator.Resolve<V1JsonSerializerFormatter>());

			// setup StructureMap + dependency injection
			configuration.DependencyResolver = new StructureMapDependencyResolver();

			// setup defaults, enforcers
			configuration.Services.Add(typeof (IFilterProvider),
				new ApiControllerFilterProvider(new TypeDefinition())); // CSRF filter
			// Exception loggers are a multi-instance service, so Add keeps any existing logger,
			// while the handler is a single service and must be replaced.
			configuration.Services.Add(typeof (IExceptionLogger), Locator.Resolve<UnhandledExceptionLogger>());
			// log unhandled exceptions
			configuration.Services.Replace(typeof (IExceptionHandler),
				Locator.Resolve<UnhandledExceptionHandler>()); // handle unhandled exception
		}
	}
}
