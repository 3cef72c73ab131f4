/*
 * Builds, once at construction, a loader script that inserts an async script tag for a
 * remote-features URL, and registers it with a script site on each Instrument call. The URL is the
 * RemoteFeaturesUrl setting plus query parameters describing the environment.
 */
using ElviRa.Utility;
using static ElviRa.Utility.Extensions.StringExtensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices
{
	public class RemoteFeaturesInstrumentation
	{
		const string RemoteFeaturesScriptTemplate = @";(function(url) {
			var scriptTag = document.createElement('script')
			scriptTag.type = 'text/javascript'
			scriptTag.async = true
			scriptTag.src = url
			var firstScriptTag = document.getElementsByTagName('script')[0]
			firstScriptTag.parentNode.insertBefore(scriptTag, firstScriptTag)
		})(#);";

		readonly string _script;

		public RemoteFeaturesInstrumentation(IEnvironment environment)
		{
			_script = CreateScript(environment);
		}

		public void Instrument(IScriptSite scriptSite)
		{
			scriptSite.RegisterScript(_script);
		}

		static string CreateScript(IEnvironment environment)
		{
			var baseUrl = Configuration.GetString("RemoteFeaturesUrl", null);
			// Without a configured base URL no script is built, and _script stays null.
			if (!baseUrl.IsBlank()) {
				var url = CreateRemoteFeaturesUrl(baseUrl, environment);
				return ScriptSite.FormatScript(RemoteFeaturesScriptTemplate, url);
			}
			return null;
		}

		static string CreateRemoteFeaturesUrl(string baseUrl, IEnvironment environment)
		{
			var url = new V1Url(baseUrl);
			// Each environment value becomes a query parameter. IsTrial is written with
			// bool.ToString, so it reads True or False.
			url.SetParameter("instance", environment.InstanceName);
			url.SetParameter("isTrial", environment.IsTrial.ToString());
			url.SetParameter("version", environment.Version);
			url.SetParameter("edition", environment.Edition);
			url.SetParameter("methodology", environment.Methodology);
			return url.ToString();
		}
	}
}
