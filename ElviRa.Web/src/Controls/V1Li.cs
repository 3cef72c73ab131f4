/*
 * Renders an li element with an optional CSS class and child controls.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Li : V1ControlRenderer
    {
        public V1Li() {}
        public V1Li(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Li; } }
    }
}
