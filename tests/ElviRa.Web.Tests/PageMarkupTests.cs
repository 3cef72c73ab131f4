using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The Web Forms markup as run-site.sh lays it out, compiled by ASP.NET in a hosted domain.</summary>
	public class PageMarkupTests {
		[Fact]
		public void DefaultAspxCompilesAgainstItsCodeBehind() {
			// The site the view check laid out with run-site.sh (one path per checkout, so Mono's
			// compilation cache for it is reused, not added to, by each run).
			string site = ViewTests.Site.Value.Site;
			// The host type is loaded in the site's domain from its bin.
			File.Copy(typeof(CompilingHost).Assembly.Location, Path.Combine(site, "bin/ElviRa.Web.Tests.dll"));
			var host = (CompilingHost)ApplicationHost.CreateApplicationHost(typeof(CompilingHost), "/", site);
			Assert.Equal(typeof(DefaultPage), host.Compile("~/Default.aspx", out string[] own));
			// The markup's ids fill the code-behind's fields instead of declaring new ones.
			Assert.Empty(new[] { "FormPlaceHolder", "theForm", "Debug" }.Intersect(own));
		}
	}

	public class CompilingHost : MarshalByRefObject {
		/// <summary>Compiles the page; gives its base type and the names of the fields it declares itself.</summary>
		public Type Compile(string page, out string[] ownFields) {
			// Mono maps virtual paths through the current request.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest(page.Substring(2), "", TextWriter.Null));
			Type type = BuildManager.GetCompiledType(page);
			ownFields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(f => f.Name).ToArray();
			return type.BaseType;
		}
	}
}
