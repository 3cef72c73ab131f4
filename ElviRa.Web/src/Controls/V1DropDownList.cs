/*
 * Renders an HTML select whose options come from a private list of ListItem objects. Selection is
 * kept on each item's Selected flag rather than in a separate index, so SelectedIndex reads those
 * flags and SelectedValue rewrites them. RenderContents turns each item into one option element,
 * in list order.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ElviRa.Web.Controls
{
    public class V1DropDownList : V1Element
    {
        public V1DropDownList() : base(HtmlTextWriterTag.Select) {}
        public V1DropDownList(string cssClass) : base(HtmlTextWriterTag.Select, cssClass) {}

        public int SelectedIndex
        {
            get {
                // FindIndex yields -1 when no item is selected, and the first match when several
                // are.
                return _items.FindIndex(item => item.Selected);
            }
        }

        public string SelectedValue
        {
            // Every item is rewritten: items whose Value matches become selected and all others
            // are cleared. An unmatched value therefore leaves nothing selected, and duplicate
            // values leave several items selected.
            set
            { _items.ForEach(item => item.Selected = item.Value.Equals(value)); 
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            _items.ForEach(item =>
                {
                    writer.WriteBeginTag(HtmlTextWriterTag.Option.ToString());
                    // The true argument HTML-encodes the value; the option text is encoded
                    // separately below.
                    writer.WriteAttribute("value", item.Value, true);
                    if (item.Selected) {
                        writer.WriteAttribute("selected", "selected");
                    }
                    if (item.Attributes.Count > 0) {
                        item.Attributes.Render(writer);
                    }
                    writer.Write('>');
                    HttpUtility.HtmlEncode(item.Text, writer);
                    writer.WriteEndTag(HtmlTextWriterTag.Option.ToString());
                    writer.WriteLine();
                });
        }

        private readonly List<ListItem> _items = new List<ListItem>();

        public void AddItem(ListItem item)
        {
            _items.Add(item);
        }

        public void InsertItem(int index, ListItem item)
        {
            _items.Insert(index, item);
        }

        public bool HasItems()
        {
            return _items.Count > 0;
        }

        public ListItem AtIndex(int index)
        {
            return _items[index];
        }

        public ListItem FindByValue(string value)
        {
            // Returns null when no item's Value matches.
            return _items.Find(item => item.Value.Equals(value));
        }

    }
}
