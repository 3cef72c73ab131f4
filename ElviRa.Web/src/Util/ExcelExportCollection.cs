/*
 * A List of ExcelExport objects that adds no members of its own.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Util
{
    public class ExcelExportCollection : List<ExcelExport>
    {}
}
