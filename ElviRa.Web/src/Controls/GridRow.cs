/*
 * A tr element whose cells are held in Cells and also in the child list, each given a
 * back-reference to the row through AddCell. Rendering writes only the Cells list, so Cells, not
 * the child list, decides what appears.
 */
using System;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridRow : V1ControlRenderer
    {
        private GridCellCollection _cells;

        public GridRow()
        {
        }

        public GridRow(string cssclass) : base(cssclass)
        {
        }

        /// <summary>
        /// The list is created on first access. The setter swaps the list without touching the
        /// child list or the cells' Row.
        /// </summary>
        public GridCellCollection Cells
        {
            get { return _cells ?? (_cells = new GridCellCollection()); }
            set { _cells = value; }
        }

        /// <summary>
        /// Set by the owning container's AddRow.
        /// </summary>
        public GridTable Table { get; set; }

        public void CellsCleared()
        {
        }

        public GridHead Head { get; set; }

        public GridFoot Foot { get; set; }

        public void AddCell(GridCell cell)
        {
            Cells.Add(cell);
            AddControl(cell);
            cell.Row = this;
        }

        public GridCell NewCell()
        {
            GridCell cell = new GridCell();
            AddCell(cell);
            return cell;
        }

        public GridCell NewCell(string cssclass)
        {
            GridCell cell = new GridCell(cssclass);
            AddCell(cell);
            return cell;
        }

        public GridHeader NewHeader()
        {
            GridHeader header = new GridHeader();
            AddCell(header);
            return header;
        }

        public GridHeader NewHeader(string cssclass)
        {
            GridHeader header = new GridHeader(cssclass);
            AddCell(header);
            return header;
        }

        /// <summary>
        /// Routes cells through AddCell so they get Row set and land in Cells; other non-null
        /// objects go only to the child list.
        /// </summary>
        public override void Add(object control)
        {
            if (control == null) throw new ArgumentNullException("grid row add control may not be null");
            if (control is GridCell)
            {
                AddCell((GridCell) control);
                return;
            }
            base.Add(control);
        }

        /// <summary>
        /// Each cell is rendered directly, bypassing the base per-child exception handling.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (GridCell cell in Cells) cell.Render(writer);
        }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Tr; }
        }
    }
}
