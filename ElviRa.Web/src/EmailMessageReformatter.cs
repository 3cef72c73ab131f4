/*
 * Takes the message produced by MessageReformatter and makes its asset-detail links absolute. Any
 * href whose value starts with assetdetail.v1 gets the configured server base URL and virtual path
 * put in front. When no base URL is configured, those links are removed and a localized warning is
 * appended.
 */
using System.Text.RegularExpressions;
using ElviRa.Localization;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public class EmailMessageReformatter : MessageReformatter {
        public EmailMessageReformatter(ILocalizerResolver localizer, IWebApplicationConfiguration appConfig)
            : base(localizer, appConfig) {
        }

        public override string GetMessage(Asset asset, string message, System.Action<System.Collections.Generic.Dictionary<string, object>> bagModifier) {
            return FixLinks(base.GetMessage(asset, message, bagModifier));
        }

        private string FixLinks(string message) {
            // Group 1 is href= plus the opening quote and group 2 is that quote character. Group 3
            // runs from assetdetail.v1 up to the matching closing quote, found through the \2
            // backreference.
            var pattern = new Regex("(href=([\'\"]))(assetdetail.v1[^\'\"]*\\2)", RegexOptions.Compiled);
            var serverBaseUrl = _appConfig.ServerBaseUrl;
            if (string.IsNullOrEmpty(serverBaseUrl)) {
                // The whole match, including the href= part, is removed.
                return pattern.Replace(message, string.Empty) + _localizer.Resolve("EmailMessageFormatter'Warning");
            }
            var assetDetailUrlBase = serverBaseUrl + _appConfig.ApplicationVirtualPath;

            // The result is href= and the quote, then ServerBaseUrl and ApplicationVirtualPath
            // joined with no separator, then the original path and closing quote.
            return pattern.Replace(message, "$1" + assetDetailUrlBase + "$3");
        }
    }
}
