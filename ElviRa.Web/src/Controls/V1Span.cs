/*
 * Renders a span element with an optional CSS class and child controls.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Span : V1ControlRenderer
    {
        public V1Span() {}
        public V1Span(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Span; } }
    }
}
