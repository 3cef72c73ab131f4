/*
 * Anchor element whose Href, Title, Target and Name properties read and write the matching
 * attributes directly. Text and ImageUrl are write-only. Each assignment appends a child, either
 * the string or a V1Image, so setting one twice adds two children instead of replacing the first.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Link : V1Element
    {
        public V1Link() : base(HtmlTextWriterTag.A)
        {
        }

        public V1Link(string cssClass) : base(HtmlTextWriterTag.A, cssClass)
        {
        }

        public string Href
        {
            get { return Attributes["href"]; }
            set { Attributes["href"] = value; }
        }

        public string Title
        {
            get { return Attributes["title"]; }
            set { Attributes["title"] = value; }
        }

        public string Target
        {
            get { return Attributes["target"]; }
            set { Attributes["target"] = value; }
        }

        public string Text
        {
            set { AddControl(value); }
        }

        public string ImageUrl
        {
            set
            {
                AddControl(new V1Image(value));
            }
        }

        public string Name
        {
            get { return Attributes["name"]; }
            set { Attributes["name"] = value; }
        }
    }
}
