/*
 * Tests the Web API set-up in two configurations. Config registers WebApiConfig on a plain
 * HttpConfiguration and matches its convention routes by hand; Hosted puts the routes in an MVC
 * RouteCollection and initializes them, so attribute routes, action selection and URL generation
 * can be checked. The route tests read controller and action values from route data, the webhook
 * tests run Web API's own controller and action selectors, and the formatter test inspects
 * Config's formatter list. Both lazies call Env.UseLocator before registering.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using System.Web.Routing;
using ElviRa.Shared;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The Web API set-up that Application_Start runs (WebApiConfig.Register).</summary>
	public class WebApiRouteTests {
		/// <summary>
		/// Shared by the route, scorecard and formatter tests and built once on first use;
		/// EnsureInitialized is never called on it.
		/// </summary>
		static readonly Lazy<HttpConfiguration> Config = new Lazy<HttpConfiguration>(() => {
			Env.UseLocator();
			var config = new HttpConfiguration();
			WebApiConfig.Register(config);
			return config;
		});

		// The convention routes in table order. The attribute routes are left out: they are found
		// only by EnsureInitialized, which builds controllers' services from ElviRa.Web's container.
		static IHttpRouteData Match(string path) {
			// Each route's GetRouteData returns null when it does not match, so FirstOrDefault
			// gives the first matching route in table order, or null when none matches, which
			// makes the callers' data.Values throw.
			var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/" + path);
			// Routes are filtered by the runtime type's name, so the attribute-route collection is
			// skipped.
			return Config.Value.Routes.Where(r => r.GetType().Name != "RouteCollectionRoute")
				.Select(r => r.GetRouteData("/", request)).FirstOrDefault(d => d != null);
		}

		[Theory]
		[InlineData("api/ActivityStream/mine/", "ActivityStream", "GetActivityStream")]
		[InlineData("api/ActivityStream/mine/count", "ActivityStream", "GetActivityCount")]
		[InlineData("api/Reports/velocity", "ReportsApi", "Query")]
		[InlineData("api/Reports/Scorecard/Epic:5", "ReportsApi", "QueryScorecard")]
		[InlineData("api/ReportFilter/Store", "ReportFilter", "StoreUserFilters")]
		[InlineData("api/ValidValues/Owner/", "ValidValues", "Retrieve")]
		[InlineData("api/ValidValues/Story/5/Owner", "ValidValues", "RetrieveForExistingAsset")]
		[InlineData("api/Localization", "Localization", "Api")]
		public void ConventionRoutesReachTheirAction(string path, string controller, string action) {
			// Example: api/ReportFilter/Store must give controller ReportFilter and action
			// StoreUserFilters.
			var data = Match(path);
			Assert.Equal(controller, data.Values["controller"]);
			Assert.Equal(action, data.Values["action"]);
		}

		// The scorecard's optional asset type may come in the query string as well as in the path.
		[Fact]
		public void ScorecardQueryTakesTheAssetTypeFromTheQueryString() {
			var builder = new Mock<ElviRa.Web.DomainServices.Reports.IReportQueryModelBuilder>();
			var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/Reports/Scorecard/Epic:5?assetType=Story");
			request.SetConfiguration(Config.Value);
			// The controller is built directly with the Moq builder and a request carrying Config;
			// the verification needs BuildFor to get the query name Scorecard and parameters with
			// oid Epic:5 and assetType Story.
			new ElviRa.Web.Controllers.ReportsApiController(builder.Object) { Request = request }.QueryScorecard("Epic:5", "Story");
			builder.Verify(b => b.BuildFor("Scorecard", It.Is<System.Collections.Generic.IDictionary<string, string>>(p => p["oid"] == "Epic:5" && p["assetType"] == "Story")));
		}

		[Theory]
		[InlineData("api/ContinuumProxy/a/b", "ContinuumProxy", "a/b")]
		[InlineData("api/DeliveryInsightsProxy/x", "DeliveryInsightsProxy", "x")]
		public void ProxyRoutesCarryTheRestOfThePath(string path, string controller, string rest) {
			// The path value keeps everything after the controller segment, slashes included:
			// api/ContinuumProxy/a/b gives a/b.
			var data = Match(path);
			Assert.Equal(controller, data.Values["controller"]);
			Assert.Equal(rest, data.Values["path"]);
		}

		// As Global.asax's GlobalConfiguration.Configure(WebApiConfig.Register): the routes, attribute
		// routes included, stand in an MVC route table, where the site's URL helpers find them by name.
		static readonly RouteCollection Table = new RouteCollection();
		/// <summary>
		/// Built once on first use; its routes live in the static Table so MVC's UrlHelper can read
		/// them.
		/// </summary>
		static readonly Lazy<HttpConfiguration> Hosted = new Lazy<HttpConfiguration>(() => {
			Env.UseLocator();
			// The hosted route collection type is created by reflection with non-public
			// constructors allowed, given Table and the virtual root "/"; the true argument makes
			// GetType throw if the type is absent.
			var routes = (HttpRouteCollection)Activator.CreateInstance(typeof(GlobalConfiguration).Assembly.GetType("System.Web.Http.WebHost.Routing.HostedHttpRouteCollection", true),
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { Table, "/" }, null);
			var config = new HttpConfiguration(routes);
			WebApiConfig.Register(config);
			// Initializing binds each action's parameters; ActivityStreamRequest's binder comes from
			// ElviRa.Web's container, whose meta model is otherwise read from the database.
			ElviRaResolver.Container.Configure(x => {
				// Env.Meta serves as the meta model and IRetrieveData is a Moq object with no
				// set-up.
				x.For<ElviRa.Meta.IMetaModel>().Use(Env.Meta);
				x.For<IRetrieveData>().Use(new Mock<IRetrieveData>().Object);
			});
			config.EnsureInitialized();
			return config;
		});

		[Fact]
		public void WebhookAdminPageGetsItsApiUrls() {
			// Reading Hosted.Value fills Table with the Web API routes, attribute routes included;
			// the assertion only forces that.
			Assert.NotNull(Hosted.Value);
			var mvc = new System.Web.Mvc.UrlHelper(new RequestContext(new MvcRouteTests.Context("~/"), new RouteData()), Table);
			var url = new Mock<IUrlHelper>();
			// The site's IUrlHelper is a Moq object whose HttpRouteUrl forwards to MVC's UrlHelper
			// over Table, so route names resolve as under the hosted site.
			url.Setup(u => u.HttpRouteUrl(It.IsAny<string>(), It.IsAny<object>())).Returns<string, object>((n, v) => mvc.HttpRouteUrl(n, v));
			var resolver = new UrlResolver(null, null, null, null, url.Object, null, null, null);
			// CreateWebhook and GetWebhooks give the same path, so only the HTTP method tells
			// those two actions apart.
			Assert.Equal("/api/webhook", resolver.WebApi("CreateWebhook", null));
			Assert.Equal("/api/webhook", resolver.WebApi("GetWebhooks", null));
			Assert.Equal("/api/webhook/status", resolver.WebApi("GetWebhookStatus", null));
		}

		[Theory]
		[InlineData("POST", "api/webhook", "CreateWebhook")]
		[InlineData("GET", "api/webhook?page=10,2", "GetWebhooks")]
		[InlineData("GET", "api/webhook/6f9619ff-8b86-d011-b42d-00c04fc964ff", "GetWebhook")]
		[InlineData("PUT", "api/webhook/6f9619ff-8b86-d011-b42d-00c04fc964ff", "UpdateSubscription")]
		[InlineData("DELETE", "api/webhook/6f9619ff-8b86-d011-b42d-00c04fc964ff", "DeleteWebhook")]
		[InlineData("GET", "api/webhook/status?guid=6f9619ff-8b86-d011-b42d-00c04fc964ff", "GetWebhookReceipts")]
		[InlineData("POST", "api/webhook/delete", "DeleteWebooks")]
		public void WebhookUrlsSelectTheirAction(string method, string path, string action) {
			// Routing runs as for a real request: route data is found in the hosted routes and
			// stored on the request, where the controller selector reads it.
			var config = Hosted.Value;
			var request = new HttpRequestMessage(new HttpMethod(method), "http://localhost/" + path);
			request.SetConfiguration(config);
			var data = config.Routes.GetRouteData(request);
			request.SetRouteData(data);
			var context = new HttpControllerContext(config, data, request) {
				ControllerDescriptor = config.Services.GetHttpControllerSelector().SelectController(request)
			};
			// Method, path and query together pick the action: the same api/webhook path gives
			// CreateWebhook for POST and GetWebhooks for GET.
			Assert.Equal(action, config.Services.GetActionSelector().SelectAction(context).ActionName);
		}

		[Fact]
		public void OnlyTheV1JsonFormatterAnswers() {
			var formatters = Config.Value.Formatters;
			// Being first matters because, without a matching Accept header, Web API's default
			// negotiator takes the first formatter able to write the type.
			Assert.IsType<V1JsonSerializerFormatter>(formatters[0]);
			Assert.Null(formatters.XmlFormatter);
			// The exact-type comparison lets V1JsonSerializerFormatter pass, whatever its base,
			// while the stock JsonMediaTypeFormatter must be gone.
			Assert.DoesNotContain(formatters, f => f.GetType() == typeof(JsonMediaTypeFormatter));
		}
	}
}
