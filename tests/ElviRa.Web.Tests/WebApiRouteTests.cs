using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Routing;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The Web API set-up that Application_Start runs (WebApiConfig.Register).</summary>
	public class WebApiRouteTests {
		static readonly Lazy<HttpConfiguration> Config = new Lazy<HttpConfiguration>(() => {
			Env.UseLocator();
			var config = new HttpConfiguration();
			WebApiConfig.Register(config);
			return config;
		});

		// The convention routes in table order. The attribute routes are left out: they are found
		// only by EnsureInitialized, which builds controllers' services from 011's container.
		static IHttpRouteData Match(string path) {
			var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/" + path);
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
			var data = Match(path);
			Assert.Equal(controller, data.Values["controller"]);
			Assert.Equal(action, data.Values["action"]);
		}

		[Theory]
		[InlineData("api/ContinuumProxy/a/b", "ContinuumProxy", "a/b")]
		[InlineData("api/DeliveryInsightsProxy/x", "DeliveryInsightsProxy", "x")]
		public void ProxyRoutesCarryTheRestOfThePath(string path, string controller, string rest) {
			var data = Match(path);
			Assert.Equal(controller, data.Values["controller"]);
			Assert.Equal(rest, data.Values["path"]);
		}

		[Fact]
		public void OnlyTheV1JsonFormatterAnswers() {
			var formatters = Config.Value.Formatters;
			Assert.IsType<V1JsonSerializerFormatter>(formatters[0]);
			Assert.Null(formatters.XmlFormatter);
			Assert.DoesNotContain(formatters, f => f.GetType() == typeof(JsonMediaTypeFormatter));
		}
	}
}
