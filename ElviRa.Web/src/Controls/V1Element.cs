/*
 * Gives V1ControlRenderer an element tag that is fixed at construction, emits an optional tabindex
 * attribute, and can render the whole element to a string.
 */
using System.Globalization;
using System.IO;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Element : V1ControlRenderer
    {
        public V1Element(HtmlTextWriterTag tag) : this(tag, null) {}

        public V1Element(HtmlTextWriterTag tag, string cssclass) : base(cssclass)
        {
            _tag = tag;
        }

        protected override HtmlTextWriterTag Tag { get { return _tag; } }
        public int TabIndex { get; set; }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            // Only positive values are written, so zero (the default) omits the attribute.
            // Invariant culture keeps, for example, 3 as "3".
            if (TabIndex > 0) {
                Attributes.Add("tabindex", TabIndex.ToString(CultureInfo.InvariantCulture));
            }
            base.PreRenderBeginTag(writer);
        }

        public string RenderToHtml()
        {
            using (var writer = new StringWriter()) {
                this.Render(new V1HtmlTextWriter(writer));
                return writer.ToString();
            }
        }

        private readonly HtmlTextWriterTag _tag;
    }
}
