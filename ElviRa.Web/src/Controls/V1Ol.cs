/*
 * Renders an ol element with an optional CSS class and child controls.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Ol : V1ControlRenderer
    {
        public V1Ol() {}
        public V1Ol(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Ol; } }
    }
}
