/*
 * A plain list of the extra tbody sections that GridTable renders before its default body.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Controls
{
    public class GridBodyCollection : List<GridBody>
    {
        public GridBodyCollection() : base() { }
    }
}
