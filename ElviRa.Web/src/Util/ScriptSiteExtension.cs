/*
 * Lets a Razor view capture the markup written inside a using block and hand it to an IScriptSite
 * as one isolated script.
 */
namespace ElviRa.Web.Util {
    using System;
    using System.IO;
    using System.Web.Mvc;

    public static class ScriptSiteExtension {
        public static IDisposable RegisterIsolatedScript(this HtmlHelper helper, IScriptSite scriptSite) {
            return new ScriptRegistration(helper, scriptSite);
        }

        private class ScriptRegistration : IDisposable {
            private HtmlHelper _helper;
            private IScriptSite _scriptSite;

            /// <summary>
            /// Pushing a StringWriter onto the page's output stack sends view output into it until
            /// Dispose pops it. The helper's container must be a WebViewPage, or the cast throws.
            /// </summary>
            public ScriptRegistration(HtmlHelper helper, IScriptSite scriptSite) {
                _helper = helper;
                _scriptSite = scriptSite;
                ((WebViewPage) helper.ViewDataContainer).OutputStack.Push(new StringWriter());
            }

            public void Dispose() {
                var outputStack = ((WebViewPage) _helper.ViewDataContainer).OutputStack;
                var scripts = (outputStack.Count == 0) ? string.Empty : outputStack.Pop().ToString();
                _scriptSite.RegisterIsolatedScript(scripts);
            }
        }
    }
}
