/*
 * An ExcelExport that ignores everything: its header, row, value, export and render overrides do
 * nothing, and CanExport returns false, so nothing it is given is ever written.
 */
using System.Web.UI;
using System;

namespace ElviRa.Web.Util
{
    public class NullExcelExport : ExcelExport
    {
        public override void AddHeader(string title)
        {
        }

        public override void AddRow(int depth)
        {
        }

        public override void AddValue(int column, string value, Type type)
        {
        }

        public override void AddCellValue(int column, object value, Type type)
        {
        }

        public override bool CanExport
        {
            get { return false; }
        }

        public override void Export(HtmlTextWriter writer)
        {
        }

        public override void Render (Web.ExcelExportFile page, Control control)
        {

        }
    }
}
