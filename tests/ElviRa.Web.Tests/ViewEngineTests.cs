/*
 * Checks that once the site's start-up and WebActivatorEx's post-start methods have run, MVC's
 * global view engines find the Member preferences view as a precompiled view, with Razor as the
 * only other engine.
 */
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Moq;
using RazorGenerator.Mvc;
using Xunit;

namespace ElviRa.Web.Tests {
	public class ViewEngineTests {
		// After Application_Start's engines (MvcRouteTests.Routes), WebActivatorEx's post-start puts the
		// precompiled engine first: a view compiled into src/ASP is found by the engines requests use.
		[Fact]
		public void PrecompiledViewsAreFoundByTheEnginesRequestsUse() {
			Assert.NotNull(MvcRouteTests.Routes.Value);
			// Post-start runs with a current HttpContext for a Member.mvc/preferences request
			// under the temp directory; it is cleared in finally so later tests see none.
			var http = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "Member.mvc/preferences", "", TextWriter.Null));
			HttpContext.Current = http;
			try {
				WebActivatorEx.ActivationManager.RunPostStartMethods(new[] { typeof(Global).Assembly });
			} finally {
				HttpContext.Current = null;
			}
			var route = new RouteData();
			route.Values["controller"] = "Member";
			var context = new ControllerContext(new HttpContextWrapper(http), route, new Mock<ControllerBase>().Object);
			var found = ViewEngines.Engines.FindView(context, "preferences", null);
			Assert.Equal("~/Views/Member/preferences.cshtml", Assert.IsType<PrecompiledMvcView>(found.View).VirtualPath);
			// Exactly one engine is not precompiled, and it must be the RazorViewEngine.
			Assert.IsType<RazorViewEngine>(Assert.Single(ViewEngines.Engines, e => !(e is PrecompiledMvcEngine)));
		}
	}
}
