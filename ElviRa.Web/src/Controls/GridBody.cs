/*
 * A tbody section; it adds nothing beyond choosing its tag, so rows added to it only get their
 * Table set.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridBody : BaseGridContainer
    {
        public GridBody(GridTable table) : base(table) { }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Tbody; }
        }
    }
}
