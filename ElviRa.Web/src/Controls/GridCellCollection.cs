/*
 * A list of cells that an array converts to implicitly, so a GridCell[] can be assigned to
 * GridRow.Cells. The conversion only copies the array and sets no Row.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Controls
{
    public class GridCellCollection : List<GridCell>
    {
        public GridCellCollection()
        {
        }

        public GridCellCollection(IEnumerable<GridCell> cells) : base(cells)
        {
        }

        public static implicit operator GridCellCollection(GridCell[] cells)
        {
            return new GridCellCollection(cells);
        }
    }
}
