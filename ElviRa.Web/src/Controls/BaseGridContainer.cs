/*
 * Shared base for the thead, tbody and tfoot sections of a GridTable. Each row added through
 * AddRow is kept both in Rows and in the rendered child list, and gets this container's table
 * assigned. Rows, the child list and row.Table therefore stay in step as long as rows go through
 * AddRow and Clear.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public abstract class BaseGridContainer : V1ControlRenderer
    {
        protected BaseGridContainer(GridTable table)
        {
            Table = table;
            Rows = new GridRowCollection();
        }

        public GridRowCollection Rows { get; private set; }
        public GridTable Table { get; set; }

        /// <summary>
        /// Walks the child list rather than Rows, casting each child to GridRow, and returns the
        /// largest cell count; an empty section gives 0.
        /// </summary>
        public int MaximumCells
        {
            get
            {
                int max = 0;
                foreach (GridRow row in Controls)
                    if (row.Cells.Count > max)
                        max = row.Cells.Count;
                return max;
            }
        }

        /// <summary>
        /// GridHead and GridFoot override this to also set the row's Head or Foot back-reference
        /// after calling the base.
        /// </summary>
        public virtual void AddRow(GridRow row)
        {
            Rows.Add(row);
            AddControl(row);
            row.Table = Table;
        }

        public GridRow NewRow()
        {
            GridRow row = new GridRow();
            AddRow(row);
            return row;
        }

        public GridRow NewRow(string cssclass)
        {
            GridRow row = new GridRow(cssclass);
            AddRow(row);
            return row;
        }

        public void Clear()
        {
            Rows.Clear();
            ClearControls();
        }
    }
}
