/*
 * Renders a div with the section class, plus any extra class. It opens with a header table holding
 * the encoded Title, then wraps the child controls in a secbody div and five nested divs, and
 * closes all six after the contents.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Section : V1ControlRenderer
    {
        public V1Section() : base("section") {}
        /// <summary>
        /// The extra class is appended after a space, so a null argument yields "section ".
        /// </summary>
        public V1Section(string cssclass) : base("section " + cssclass) {}

        protected override HtmlTextWriterTag Tag { get { return HtmlTextWriterTag.Div; } }
        public string Title { get; set; }

        protected override void PreRenderContents(HtmlTextWriter writer)
        {
            base.PreRenderContents(writer);
            writer.Write("<table class=\"sechead\" cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"t1\"/><td class=\"t2 sectitle\">");
            if (Title != null) {
                writer.WriteEncodedText(Title);
            }
            writer.Write("</td><td class=\"t3\"/></tr></table>");
            writer.Write("<div class=\"secbody\">");
            writer.Write("<div class=\"b\"><div class=\"l\"><div class=\"r\"><div class=\"bl\"><div class=\"br\">");
        }

        protected override void PostRenderContents(HtmlTextWriter writer)
        {
            writer.Write("</div></div></div></div></div></div>");
            base.PostRenderContents(writer);
        }
    }
}
