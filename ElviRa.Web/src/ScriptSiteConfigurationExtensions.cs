/*
 * Extension methods that inject localized strings for a list of tokens into a script site.
 * ApplyLocalizations keys its one-time script by the configuration's type name, so each
 * configuration type injects only once. For example, the key is
 * "V1ActivityStreamScriptSiteConfiguration.Localizations".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public static class ScriptSiteConfigurationExtensions
    {
        public static void ApplyLocalizations(this IScriptSiteConfiguration config, IScriptSite scriptSite, ILocalizer loc, IEnumerable<string> tokens)
        {
            var name = string.Format("{0}.Localizations", config.GetType().Name);
            scriptSite.Uses("V1.Loc");

            scriptSite
                .RegisterOneTimeScript(
                    scriptkey: name,
                    code: "V1.Loc.Inject(#)",
                    func: () => config.BuildApplicableLocalizations(loc, tokens));
        }

        public static IDictionary BuildApplicableLocalizations(this IScriptSiteConfiguration config, ILocalizer loc, IEnumerable<string> tokens)
        {
            // Maps each token to its resolved text. A duplicate token makes ToDictionary throw.
            return tokens.ToDictionary(token => token, token => loc.Resolve(token));
        }
    }
}
