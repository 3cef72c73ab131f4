/*
 * A list of col definitions that renders itself as one colgroup element wrapping each col in list
 * order. The implicit array conversion lets a ColumnGroupColumnDefinition[] be passed where a
 * collection is expected. An empty list still writes an empty colgroup.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridColumnCollection : List<ColumnGroupColumnDefinition>, IRenderable
    {
        public GridColumnCollection() { }
        public GridColumnCollection(IEnumerable<ColumnGroupColumnDefinition> cols) : base(cols) { }

        public static implicit operator GridColumnCollection(ColumnGroupColumnDefinition[] cols)
        {
            return new GridColumnCollection(cols);
        }

        public void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
            ForEach(x=>x.Render(writer));
            writer.RenderEndTag();
        }
    }
}
