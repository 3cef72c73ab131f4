/*
 * A list of rows with an implicit conversion from GridRow[]. GridTable.Rows uses it so that an
 * array of rows can be assigned and appended to the default body.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Controls
{
    public class GridRowCollection : List<GridRow>
    {
        public GridRowCollection() { }
        public GridRowCollection(IEnumerable<GridRow> cols) : base(cols) { }

        public static implicit operator GridRowCollection(GridRow[] rows)
        {
            return new GridRowCollection(rows);
        }
    }
}
