/*
 * Renders one col element inside a colgroup; Table is filled in by GridTable.AddColumnGroup when
 * the collection holding it is attached.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class ColumnGroupColumnDefinition:V1ControlRenderer
    {
        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Col; }
        }

        public GridTable Table { get; set; }

        public ColumnGroupColumnDefinition() { }
		public ColumnGroupColumnDefinition(string cssclass) : base(cssclass) { }
    }
}
