/*
 * The thead section; besides choosing its tag, it records itself as each added row's Head.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridHead : BaseGridContainer
    {
        public GridHead(GridTable table) : base(table) { }

        /// <summary>
        /// The base runs first, so the row is listed, parented and given its Table before Head is
        /// set.
        /// </summary>
        public override void AddRow(GridRow row)
        {
            base.AddRow(row);
            row.Head = this;
        }
        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Thead; }
        }
    }
}
