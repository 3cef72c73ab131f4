/*
 * Renders a label element whose for attribute is exposed as a property and whose Text is written
 * before any child controls.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Label : V1ControlRenderer
    {
        public string Text;

        public V1Label() {}
        public V1Label(string cssclass) : base(cssclass) {}
        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Label; } }

        public string For
        {
            get { return Attributes["for"]; }
            set { Attributes["for"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (Text != null) {
                // Text is written as-is, without HTML encoding.
                writer.Write(Text);
            }
            base.RenderContents(writer);
        }
    }
}
