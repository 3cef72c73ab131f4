/*
 * Renders a legend element, writing Text unencoded ahead of any child controls; V1Fieldset creates
 * one of these for its Legend property.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Legend : V1ControlRenderer
    {
        public string Text;

        public V1Legend() {}
        public V1Legend(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Legend; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (Text != null) {
                writer.Write(Text);
            }
            base.RenderContents(writer);
        }
    }
}
