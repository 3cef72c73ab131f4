using System.Web.UI;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Provides a textarea control.
    /// </summary>
    public class V1Textarea : V1Element
    {
        public V1Textarea()
            : this(null)
        {
        }

        public V1Textarea(string cssClass)
            : base(HtmlTextWriterTag.Textarea, cssClass)
        {
        }

        /// <summary>
        /// The text to be shown inside the textarea.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Adds the <see cref="Text"/> to the textarea's content as if it was a child control.
        /// </summary>
        protected override void PreRenderContents(HtmlTextWriter writer)
        {
            // Text is added as content between the opening and closing textarea tags, not as a
            // value attribute; a null Text is passed straight to AddControl.
            AddControl(Text);
        }
    }
}
