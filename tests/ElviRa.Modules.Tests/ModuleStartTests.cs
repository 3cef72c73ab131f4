using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using ElviRa.Module.ApiRateLimit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Modules.Tests
{
	public class ModuleStartTests
	{
		[Fact]
		public void SitePolicyAnswersAndPreStartRegistersFederatedSignInAndTheRateLimiter()
		{
			// The site starts in an AppDomain of its own. Its configuration here is this assembly's: the
			// site's Web.config, with a user.config beside it that turns federated sign-in on, as an
			// instance's own settings do. (A domain of its own also keeps ITfoxtec.Identity.Saml2, whose
			// SAML types Mono cannot load, away from the Web API controller scans of the other tests.)
			var site = AppDomain.CreateDomain("site", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				site.DoCallBack(StartModules);

				Assert.StartsWith(@"<throttlePolicy trackAllRequests=""True""", (string)site.GetData("policy"));
				Assert.Equal(new[] { "ElviRa.Module.FederatedAuth.HttpModule", "System.IdentityModel.Services.SessionAuthenticationModule", "ElviRa.Module.ApiRateLimit.HttpModule" },
					(string[])site.GetData("registered"));
			}
			finally
			{
				AppDomain.Unload(site);
			}
		}

		private static void StartModules()
		{
			// RateLimit.mvc answers with the policy of the site's Web.config. (Asked first: outside a web
			// host, Mono's RegisterModule hands the configuration to System.Web, which finds no file.)
			AppDomain.CurrentDomain.SetData("policy", ((ContentResult)new RateLimitController().QuotaPolicy()).Content);

			// Before the application starts, ASP.NET calls the PreApplicationStartMethod each bin assembly names.
			foreach (var assembly in new[] { typeof(ElviRa.Module.FederatedAuth.HttpModule).Assembly, typeof(HttpModule).Assembly })
			{
				var start = assembly.GetCustomAttribute<PreApplicationStartMethodAttribute>();
				start.Type.GetMethod(start.MethodName).Invoke(null, null);
			}

			// Mono keeps the types given to HttpApplication.RegisterModule in this list, and adds an
			// instance of each to every HttpApplication it creates.
			var registry = typeof(HttpApplication).GetField("dynamicModuleManeger", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			var entries = (IEnumerable)registry.GetType().GetField("entries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registry);
			AppDomain.CurrentDomain.SetData("registered", entries.Cast<object>().Select(e => ((Type)e.GetType().GetField("Type").GetValue(e)).FullName).ToArray());
		}
	}
}
