/*
 * Builds the MVC route table once by invoking IceNineCore.Configure through reflection, then
 * checks that URLs reach the expected controller and action, that handler URLs stop routing, and
 * that links from menu and mail helpers bind the action's parameter. Request, Response and Context
 * form a minimal HTTP context that GetRouteData and UrlHelper can read; Match and RoutedUrls both
 * go through the shared Routes. Two facts check that roadmap upgrade transforms leave payloads
 * already in the current shape unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The MVC route table and view engines as Application_Start has IceNineCore.Configure set them.</summary>
	public class MvcRouteTests {
		/// <summary>
		/// Lazy runs Configure once for all tests, since it fills static state read back here from
		/// RouteTable.Routes and from ControllerBuilder.Current; engines are cleared first so they
		/// start from an empty list.
		/// </summary>
		internal static readonly Lazy<RouteCollection> Routes = new Lazy<RouteCollection>(() => {
			Env.UseLocator();
			ViewEngines.Engines.Clear();
			// GetType with true throws if the type is absent, and Invoke with a null target calls
			// Configure as a static method.
			typeof(Global).Assembly.GetType("ElviRa.Web.IceNine.Shim.IceNineCore", true)
				.GetMethod("Configure").Invoke(null, null);
			return RouteTable.Routes;
		});

		/// <summary>
		/// Gives routing the values it reads: an app-relative path such as "~/Member.mvc/Summary",
		/// an empty PathInfo and a GET method.
		/// </summary>
		internal class Request : HttpRequestBase {
			readonly string _path;
			public Request(string path) { _path = path; }
			public override string AppRelativeCurrentExecutionFilePath => _path;
			public override string PathInfo => "";
			public override string HttpMethod => "GET";
			public override string ApplicationPath => "/";
			// Web API's routes read the request as a message when they build a URL.
			public override Uri Url => new Uri("http://localhost" + _path.Substring(1));
			public override System.Collections.Specialized.NameValueCollection Headers { get; } = new System.Collections.Specialized.NameValueCollection();
		}

		internal class Response : HttpResponseBase {
			/// <summary>
			/// Returns the path unchanged, so URLs that UrlHelper builds carry no added modifier.
			/// </summary>
			public override string ApplyAppPathModifier(string virtualPath) => virtualPath;
		}

		internal class Context : HttpContextBase {
			readonly Request _request;
			public Context(string path) { _request = new Request(path); }
			public override HttpRequestBase Request => _request;
			public override HttpResponseBase Response => new Response();
			public override System.Collections.IDictionary Items { get; } = new System.Collections.Hashtable();
			public override object GetService(Type serviceType) => null;
		}

		/// <summary>
		/// Returns null when no route matches, which UrlsOutsideTheTableMatchNoRoute relies on.
		/// </summary>
		static RouteData Match(string url) => Routes.Value.GetRouteData(new Context(url));

		[Theory]
		[InlineData("~/TeamRoom.mvc/ctx/plugins/5", "TeamRoomPlugins", "Index")]
		[InlineData("~/TeamRoom.mvc/Summary/7", "TeamRoom", "Summary")]
		[InlineData("~/PlanningRoom.mvc/Summary/7", "PlanningRoom", "Summary")]
		[InlineData("~/TeamRoom.mvc/Add", "TeamRoomPanels", "Add")]
		[InlineData("~/conversations.v1/Create", "expression", "Create")]
		[InlineData("~/api.v1/Publish", "RoadmappingIntegration", "Publish")]
		[InlineData("~/storytemplate.mvc/Summary", "Story", "Summary")]
		[InlineData("~/defecttemplate.mvc/Summary", "Defect", "Summary")]
		[InlineData("~/published.mvc/42", "Published", "Index")]
		[InlineData("~/published.mvc/data/42", "Published", "Data")]
		[InlineData("~/published.mvc/payload/42/3", "Published", "GetRoadmapPayload")]
		[InlineData("~/Roadmap.mvc/anything", "Roadmapping", "LegacySunset")]
		[InlineData("~/rooms2.mvc/a/b/c", "Rooms2", "Index")]
		[InlineData("~/Member.mvc/Summary", "Member", "Summary")]
		[InlineData("~/Member.mvc", "Member", "index")]
		public void MvcUrlsReachTheirControllerAndAction(string url, string controller, string action) {
			var data = Match(url);
			Assert.IsType<MvcRouteHandler>(data.RouteHandler);
			Assert.Equal(controller, data.Values["controller"]);
			Assert.Equal(action, data.Values["action"]);
		}

		// published.mvc/payload runs the upgrade transforms over a published roadmap; one already in
		// the current shape comes out as it went in.
		[Fact]
		public void PublishedTimelineDataSurvivesTheUpgrade() {
			var payload = Newtonsoft.Json.Linq.JObject.Parse("{'Roadmapping':{'roadmappingStateAtom':{'timelineData':[{'id':1}]}}}");
			// DeepClone keeps the original intact for the comparison in case Execute changes its
			// argument in place.
			var upgraded = new ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms.RelocateTimelineData().Execute((Newtonsoft.Json.Linq.JObject)payload.DeepClone());
			Assert.True(Newtonsoft.Json.Linq.JToken.DeepEquals(payload, upgraded));
		}

		[Fact]
		public void PublishedMilestonesSurviveTheUpgrade() {
			var payload = Newtonsoft.Json.Linq.JObject.Parse("{'Roadmapping':{'roadmappingStateAtom':{'milestones':{'Milestone:1':{'oidToken':'Milestone:1'}}}}}");
			var upgraded = new ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms.MilestonesArrayToDictionary().Execute((Newtonsoft.Json.Linq.JObject)payload.DeepClone());
			Assert.True(Newtonsoft.Json.Linq.JToken.DeepEquals(payload, upgraded));
		}

		// Handler URLs are left to the .v1/.img handlers: routing stops on them.
		[Theory]
		[InlineData("~/rest-1.v1/Data/Story")]
		[InlineData("~/meta.v1")]
		[InlineData("~/blob.img/Attachment/5")]
		public void HandlerUrlsAreIgnored(string url) {
			Assert.IsType<StopRoutingHandler>(Match(url).RouteHandler);
		}

		// Only the room controllers take the three-segment {controller}.mvc/{action}/{id}; other
		// URLs without .mvc match no route.
		[Theory]
		[InlineData("~/Member.mvc/Summary/7")]
		[InlineData("~/TeamRoomPanels.mvc/Summary/7")]
		[InlineData("~/Default.aspx")]
		public void UrlsOutsideTheTableMatchNoRoute(string url) {
			Assert.Null(Match(url));
		}

		// An IUrlHelper whose Action builds its URL from the route table.
		static Mock<IUrlHelper> RoutedUrls() {
			// Works over the shared route table, so the links it builds are the ones Match reads
			// back.
			var mvc = new UrlHelper(new RequestContext(new Context("~/"), new RouteData()), Routes.Value);
			var url = new Mock<IUrlHelper>();
			// Only the three-argument Action overload is forwarded; other IUrlHelper members
			// return Moq defaults.
			url.Setup(u => u.Action(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<object>()))
				.Returns<string, string, object>((a, c, v) => mvc.Action(a, c, v));
			return url;
		}

		// A menu's link reaches its action with the value under the name the action binds.
		[Fact]
		public void EditCategoryLinkBindsTheActionsParameter() {
			var url = RoutedUrls();
			var href = new IdeaEditCategoryAction(new IdeaActionMenuDto { OidToken = "Idea:5" }, url.Object, new Mock<ILocalizer>().Object).Href;
			// Strips the "mvcmodal:" prefix and resolves the rest against a base URI so
			// AbsolutePath and Query can be read.
			var link = new Uri(new Uri("http://localhost"), href.Substring("mvcmodal:".Length));
			var data = Match("~" + link.AbsolutePath);
			Assert.Equal("Idea", data.Values["controller"]);
			// GetMethod by name alone throws if the action name is overloaded, and Single requires
			// exactly one parameter, whose name must be a query key.
			var action = typeof(IdeaController).GetMethod((string)data.Values["action"]);
			Assert.Equal("Idea:5", HttpUtility.ParseQueryString(link.Query)[action.GetParameters().Single().Name]);
		}

		// The invitation mail's link reaches CompleteInvitation with the key under the name it binds.
		[Fact]
		public void InvitationLinkBindsTheActionsKey() {
			var url = RoutedUrls();
			var config = new Mock<IWebApplicationConfiguration>();
			config.Setup(c => c.ServerBaseUrl).Returns("http://localhost");
			var link = new Uri(new PredefinedMessageHelper(config.Object, url.Object).InviteUrl("k1"));
			var data = Match("~" + link.AbsolutePath);
			Assert.Equal("InviteMembers", data.Values["controller"]);
			// Several methods may share the action name; the one marked HttpGet is taken, as a
			// mail link is followed by GET.
			var action = typeof(InviteMembersController).GetMethods().Single(m => m.Name == (string)data.Values["action"] && m.GetCustomAttributes(typeof(HttpGetAttribute), false).Any());
			Assert.Equal("k1", HttpUtility.ParseQueryString(link.Query)[action.GetParameters().Single().Name]);
		}

		// The team grid's HistoricalSwagColumn refreshes its text through this URL, with the team and
		// the edited period; with no period it is the column's default window.
		[Theory]
		[InlineData(null, "2 Months")]
		[InlineData("3 Weeks", "3 Weeks")]
		public void HistoricalSwagRefreshReachesItsAction(string period, string window) {
			var data = Match("~/HistoricalSwag.mvc/Refresh");
			var request = new RequestContext(new Context("~/HistoricalSwag.mvc/Refresh"), data);
			var factory = ControllerBuilder.Current.GetControllerFactory();
			// GetControllerType is looked up as a non-public instance method of the installed
			// factory and maps the route's controller name to a type.
			var type = (Type)factory.GetType().GetMethod("GetControllerType", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(RequestContext), typeof(string) }, null)
				.Invoke(factory, new[] { request, data.Values["controller"] });
			var teams = new Mock<ITeamService>();
			// The mock answers only for Team:5 with a duration whose text equals the window, so a
			// null period must become "2 Months" for "12 pts" to come back.
			teams.Setup(t => t.GetHistoricalSwagText(It.Is<Oid>(o => o.Token == "Team:5"), It.Is<Duration>(d => d.ToString() == window))).Returns("12 pts");
			var controller = (ControllerBase)Activator.CreateInstance(type, teams.Object, Env.Meta);
			var action = new ReflectedControllerDescriptor(type).FindAction(new ControllerContext(request, controller), (string)data.Values["action"]);
			var result = action.Execute(new ControllerContext(request, controller), new Dictionary<string, object> { { "oid", "Team:5" }, { "period", period } });
			Assert.Equal("12 pts", ((JsonResult)result).Data);
		}

		[Fact]
		public void ControllersComeFromTheIceNineFactory() {
			Assert.NotNull(Routes.Value);
			// Reading Routes.Value first ensures Configure has run before the factory is
			// inspected.
			Assert.Equal("IceNineControllerFactory", ControllerBuilder.Current.GetControllerFactory().GetType().Name);
		}
	}
}
