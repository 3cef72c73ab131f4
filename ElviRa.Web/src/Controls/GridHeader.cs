/*
 * A cell rendered as th instead of td. GridRow.NewHeader creates these, and they are stored in the
 * same Cells list as ordinary cells.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridHeader : GridCell
    {
        public GridHeader()
        {
        }

        public GridHeader(string cssclass) : base(cssclass)
        {
        }


        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Th; }
        }
    }
}
