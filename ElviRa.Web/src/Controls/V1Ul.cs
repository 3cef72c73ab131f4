/*
 * Renders a ul element with an optional CSS class and child controls.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Ul : V1ControlRenderer
    {
        public V1Ul() {}
        public V1Ul(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Ul; } }
    }
}
