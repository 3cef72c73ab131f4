using System;

namespace ElviRa.Web.Import
{
    /// <summary>
    /// One import failure: the sheet and row it came from, when known, and the error's message
    /// (a localizer tag, resolved by the errors view).
    /// </summary>
    public class XLSImportError
    {
        public XLSImportError(string sheetName, Exception error) : this(sheetName, null, error)
        {
        }

        public XLSImportError(string sheetName, int? rowIndex, Exception error)
        {
            SheetName = sheetName;
            RowIndex = rowIndex;
            Error = error;
        }

        public string SheetName { get; private set; }

        public int? RowIndex { get; private set; }

        public Exception Error { get; private set; }

        public string ErrorMessage
        {
            get { return Error.Message; }
        }
    }
}
