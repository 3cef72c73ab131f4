/*
 * Produces the list of script URLs for a page. The static constructor builds the main V1 script
 * path once, using the V1.js app setting or a default, adding version, static path, virtual root
 * and lookup-limit parameters, and prefixing the static path. GetV1Script adds the current culture
 * on each call. GetAllScripts yields bundles, libraries, the V1 and localization scripts, the meta
 * preload script when enabled, then the V1Next bundles and, when realtime updates are on, SignalR.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Infrastructure
{
    public static class JavaScriptSources
    {
        private static readonly string _v1jsfile;

        static JavaScriptSources()
        {
            MetaPreloadScript = new V1Url("~/meta.v1?callback=V1.Uses('V1.MetaModel').ParseMeta").ToString();

            var v1jsfile = ConfigurationManager.AppSettings["V1.js"];
            if (string.IsNullOrEmpty(v1jsfile))
            {
                v1jsfile = "scripts/_V1.js";
            }

            v1jsfile = V1Url.AddQueryParameter(v1jsfile, "v", Helper.VersionString);
            v1jsfile = V1Url.AddQueryParameter(v1jsfile, "staticPath", Global.StaticPath);
            // Trailing slashes are trimmed, so a root application "/" gives an empty value and
            // "/app/" gives "/app".
            v1jsfile = V1Url.AddQueryParameter(v1jsfile, "~", HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'));
            v1jsfile = V1Url.AddQueryParameter(v1jsfile, "assetLookupMaxResults", Config.AppSettings.AssetLookupMaxResults.ToString());
            v1jsfile = Global.StaticPath + v1jsfile;

            _v1jsfile = v1jsfile;
        }

        private static string MetaPreloadScript { get; }

        public static string GetV1Script()
        {
            var v1jsfile = _v1jsfile;

            // The culture is added on each call instead of being cached, so the result follows the
            // calling thread, for example ending in culture=fr-FR.
            return V1Url.AddQueryParameter(v1jsfile, "culture", Thread.CurrentThread.CurrentCulture.Name);
        }

        private static string GetLocalizationTemplateScript()
        {
            // The UI culture and the localizer signature are both route values, so the URL changes
            // when either one changes.
            return Locator.Resolve<UrlResolver>().MvcAction("Load", "LocalizationTemplate", new {
                culture = CultureInfo.CurrentUICulture.Name,
                localizerSignature = Locator.Resolve<ILocalizer>().Signature
            });
        }

        public static string GetHandlebarsScript()
        {
            var handlebarsJsFile = ConfigurationManager.AppSettings["HandlebarsJsFile"];
            if (string.IsNullOrEmpty(handlebarsJsFile))
            {
                handlebarsJsFile = "jslibs/handlebars.runtime.js";
            }

            return handlebarsJsFile;
        }
        
        public static IEnumerable<string> GetAllScripts()
        {
            yield return PathHelpers.JSPath("V1Next/vendors.js");
            yield return PathHelpers.JSPath("V1Next/V1NextBase.js");
            yield return PathHelpers.JSPath("V1Next/unmanagedDependencies.js");

            yield return PathHelpers.JSPath("jslibs/backbone.js");
            yield return PathHelpers.JSPath(GetHandlebarsScript());

            yield return GetV1Script();

            yield return GetLocalizationTemplateScript();

            // The meta preload script is off unless ElviRa.Web.PreloadMeta is set to true.
            if (ElviRa.Utility.Configuration.GetBool("ElviRa.Web.PreloadMeta", false))
            {
                yield return MetaPreloadScript;
            }

            yield return PathHelpers.JSPath("V1.Backbone.js");
            yield return PathHelpers.JSPath("V1Next/V1Next.js");
            
            // Realtime updates add the SignalR client library, followed by the generated hubs
            // script.
            if (Locator.Resolve<FeatureToggles>().IsRealtimeUpdatesEnabled)
            {
                yield return PathHelpers.JSPath("jslibs/jquery.signalR-2.3.0.min.js");

                yield return PathHelpers.ResourcePath("signalr/hubs");
            }
        }
        
        /// <summary>
        /// Returns the folder URL under the static path that holds the V1Next bundles.
        /// </summary>
        public static string GetWebpackPublicPath()
        {
            return Global.StaticPath + "scripts/V1Next/";
        }
    }
}
