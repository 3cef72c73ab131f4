/*
 * The tfoot section; besides choosing its tag, it records itself as each added row's Foot.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridFoot : BaseGridContainer
    {
        public GridFoot(GridTable table) : base(table) { }

        /// <summary>
        /// The base runs first, so the row is listed, parented and given its Table before Foot is
        /// set.
        /// </summary>
        public override void AddRow(GridRow row)
        {
            base.AddRow(row);
            row.Foot = this;
        }
        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Tfoot; }
        }
    }
}
