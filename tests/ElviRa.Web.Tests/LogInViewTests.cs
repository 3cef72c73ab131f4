using System.Collections;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.WebPages;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using Moq;
using RazorGenerator.Mvc;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>
	/// The sign-in page through the program's own view engine (RazorGeneratorMvcStart's precompiled engine), over
	/// the site's views as the view check compiles them.
	/// </summary>
	public class LogInViewTests {
		const string Layout = "~/Views/Shared/standalone.cshtml";

		// The page layout is a view of its own: a page that renders only the body stands in for it here.
		class BodyOnly : WebViewPage {
			public override void Execute() { Write(RenderBody()); }
		}

		class Pages : IVirtualPathFactory {
			readonly PrecompiledMvcEngine _engine;
			public Pages(PrecompiledMvcEngine engine) { _engine = engine; }
			public bool Exists(string virtualPath) => virtualPath == Layout || _engine.Exists(virtualPath);
			public object CreateInstance(string virtualPath) => virtualPath == Layout ? new BodyOnly() : _engine.CreateInstance(virtualPath);
		}

		[Fact]
		public void TheSignInPageHoldsTheFormThatLogInReads() {
			Env.UseLocator().DefaultValue = DefaultValue.Mock;
			var engine = new PrecompiledMvcEngine(ViewTests.Site.Value.Results.CompiledAssembly);
			VirtualPathFactoryManager.RegisterVirtualPathFactory(new Pages(engine));

			var http = new Mock<HttpContextBase> { DefaultValue = DefaultValue.Mock };
			http.Setup(h => h.Items).Returns(new Hashtable());
			http.Setup(h => h.Request.Cookies).Returns(new HttpCookieCollection());
			http.Setup(h => h.Response.Cookies).Returns(new HttpCookieCollection());
			var route = new RouteData();
			route.Values["controller"] = "Account";
			route.Values["action"] = "LogIn";
			var context = new ControllerContext(http.Object, route, new Mock<ControllerBase>().Object);
			var view = new ViewEngineCollection { engine }.FindPartialView(context, "LogIn").View;

			// What AccountController.LogIn (GET) hands the view.
			var viewData = new ViewDataDictionary {
				{ "account", new AccountModel(new SystemConfiguration()) },
				{ "login", new LoginModel { Destination = "/Default.aspx?menu=Backlog" } }
			};
			var page = new StringWriter();
			view.Render(new ViewContext(context, view, viewData, new TempDataDictionary(), page), page);

			var html = page.ToString();
			Assert.Contains("method=\"post\"", html);
			Assert.Contains("name=\"Username\"", html);
			Assert.Contains("name=\"Password\"", html);
			Assert.Contains("name=\"RememberMe\"", html);
			Assert.Contains("name=\"Destination\" value=\"/Default.aspx?menu=Backlog\"", html);
		}
	}
}
