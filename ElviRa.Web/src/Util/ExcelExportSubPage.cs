/*
 * An ExcelExport whose Export writes nothing and whose CanExport always returns false.
 */
using System.Web.UI;

namespace ElviRa.Web.Util
{
    public class ExcelExportSubPage : ExcelExport
    {
        public override void Export(HtmlTextWriter writer)
        {
        }

        public override bool CanExport
        {
            get { return false; }
        }
    }
}
