using System.Collections.Generic;
using System.Collections.Specialized;
using ElviRa.Web.Infrastructure.Messaging.SignalR;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Newtonsoft.Json;
using Xunit;

namespace ElviRa.Web.Tests {
	public class OwinStartupTests {
		// The OWIN start discovery finds the web application's Startup; the pipeline it builds sends
		// /signalr to the hubs (whose stand-in has no transport: 501), with the hubs' serializer set.
		[Fact]
		public void TheDiscoveredStartupMapsTheHubs() {
			var startup = OwinStartupLoader.FindStartup(new NameValueCollection(), new[] { typeof(Global).Assembly });
			var env = new Dictionary<string, object> {
				["owin.RequestPath"] = "/signalr/negotiate", ["owin.RequestMethod"] = "GET", ["owin.RequestHeaders"] = new Dictionary<string, string[]>()
			};
			OwinStartupLoader.Load(startup)(env).Wait();
			Assert.Equal(501, env["owin.ResponseStatusCode"]);
			Assert.IsType<SignalRContractResolver>(((JsonSerializer)GlobalHost.DependencyResolver.GetService(typeof(JsonSerializer))).ContractResolver);
		}
	}
}
