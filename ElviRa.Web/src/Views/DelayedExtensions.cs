namespace ElviRa.Web.Views {
    using System;
    using System.IO;
    using System.Web.Mvc;

    public static class DelayedExtensions {
        /// <summary>
        /// Use in a using block. Output written inside it is not written where it stands: on dispose
        /// it is kept for the rest of the request under "Delayed:" + name in HttpContext.Items, where
        /// a partial rendered later (the _titlebar) picks it up. A later block of the same name
        /// replaces the earlier one.
        /// </summary>
        public static IDisposable Delayed(this HtmlHelper helper, string name) {
            return new DelayedBlock(helper, name);
        }

        private class DelayedBlock : IDisposable {
            private readonly HtmlHelper _helper;
            private readonly string _name;

            public DelayedBlock(HtmlHelper helper, string name) {
                _helper = helper;
                _name = name;
                ((WebViewPage) helper.ViewDataContainer).OutputStack.Push(new StringWriter());
            }

            public void Dispose() {
                var outputStack = ((WebViewPage) _helper.ViewDataContainer).OutputStack;
                var content = (outputStack.Count == 0) ? string.Empty : outputStack.Pop().ToString();
                _helper.ViewContext.HttpContext.Items["Delayed:" + _name] = MvcHtmlString.Create(content);
            }
        }
    }
}
