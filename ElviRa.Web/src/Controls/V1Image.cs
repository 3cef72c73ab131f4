/*
 * Image element whose src is fixed at construction. Its RenderContents writes nothing, so no
 * content appears between its tags.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Image : V1Element
    {
        private string _title;

        public V1Image(string imageSource) : this(imageSource, null)
        {
        }

        public V1Image(string imageSource, string cssClass) : base(HtmlTextWriterTag.Img, cssClass)
        {
            Attributes.Add("src", imageSource);
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Null or empty titles are stored but leave any earlier alt and title attributes
                // in place.
                if (!string.IsNullOrEmpty(value))
                {
                    Attributes["alt"] = value;
                    Attributes["title"] = value;
                }

               _title=value;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
        }
    }
}
