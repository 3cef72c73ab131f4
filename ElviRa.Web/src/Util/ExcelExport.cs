/*
 * Collects tabular report data row by row and serves it either as an .xlsx download built with the
 * Open XML SDK or as an HTML grid. Callers add headers with AddHeader, then for each row call
 * AddRow with its tree depth followed by AddValue or AddCellValue per column. Each value lands in
 * the last added row, one DataTable column past the caller's index, because column 0 holds the
 * depth. Export parks the instance in the ASP.NET cache under a random key and redirects to
 * ExcelExportFile.aspx, whose page then calls Render. When TreeDepth exceeds 1, the first data
 * column becomes a stair of TreeDepth cells, so each row's text is indented by its depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using static ElviRa.DB;
using DateTime = System.DateTime;
using Control = System.Web.UI.Control;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Util
{
    public class ExcelExport
    {
        /// <summary>
        /// Column 0 holds each row's depth as an int; columns 1..n hold values as object. Each
        /// column is named by its own index in string form, so RenderHeader and CreateHeaderRow can
        /// parse that index back into _names.
        /// </summary>
        private readonly DataTable _data;
        /// <summary>
        /// Header titles, indexed like the DataTable columns; entry 0 names the depth column and is
        /// never rendered, since both renderers start at column 1.
        /// </summary>
        private readonly ArrayList _names;
        /// <summary>
        /// Caller-declared type per cell, keyed by (row, DataTable column). Only the HTML path
        /// reads it, to pick a CSS class; the spreadsheet path uses the runtime type of the stored
        /// value.
        /// </summary>
        private readonly IDictionary<Pair<int, int>, Type> _datatypes = new Dictionary<Pair<int, int>, Type>();
        /// <summary>
        /// Widest content length per 1-based spreadsheet column. SetDataSize and BuildTree fill it,
        /// and RenderExcelFile turns it into column widths at the end.
        /// </summary>
        private readonly IDictionary<int, int> _dataLength = new Dictionary<int, int>();
        /// <summary>
        /// Letters for GetColumnName's base-26 conversion; the array length of 26 is the radix.
        /// </summary>
        private static readonly string[] _columnNames = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        /// <summary>
        /// Upper bound, in characters, applied by SetDataSize when it raises an existing width
        /// entry.
        /// </summary>
        private readonly int _maxColumnWidth = 80;
        private ExcelExportCollection _subpages;
        /// <summary>
        /// Types that GetClassName maps to the data-amount class; membership uses exact type
        /// equality, so nullable wrappers and subclasses do not match.
        /// </summary>
        private static readonly Type[] _NumericTypesArray = { typeof(double),
                                                              typeof(float),
                                                              typeof(long),
                                                              typeof(int),
                                                              typeof(decimal), typeof(Int), typeof(Real), typeof(BigInt),
                                                              typeof(double),
                                                              typeof(short),
                                                              typeof(Int32),
                                                              typeof(Int64),
                                                              typeof(decimal),
                                                              typeof(System.Data.SqlTypes.SqlByte),
                                                              typeof(System.Data.SqlTypes.SqlDecimal),
                                                              typeof(System.Data.SqlTypes.SqlDouble),
                                                              typeof(System.Data.SqlTypes.SqlInt16),
                                                              typeof(System.Data.SqlTypes.SqlInt32),
                                                              typeof(System.Data.SqlTypes.SqlInt64),
                                                              typeof(System.Data.SqlTypes.SqlMoney),
                                                              typeof(System.Data.SqlTypes.SqlSingle) };

        /// <summary>
        /// Starts with only the depth column, so the first AddHeader gets DataTable column 1, which
        /// is the caller's column index 0.
        /// </summary>
        public ExcelExport()
        {
            _data = new DataTable();
            _data.Columns.Add(new DataColumn("0", typeof(int)));
            _names = new ArrayList {"Depth"};
        }

        public string Title { get; set; }
        public string SubTitle { get; set; }
        /// <summary>
        /// Number of spreadsheet or HTML columns the first data column spreads over; a value of 1
        /// or less turns the tree layout off.
        /// </summary>
        public int TreeDepth { get; set; }
		/// <summary>
		/// Selects the output in Render: the exact string HtmlTemplate gives an HTML grid, and any
		/// other value, including null, gives an .xlsx download.
		/// </summary>
		public string Type { get; set; }

        /// <summary>
        /// Always true here; it is virtual, so a subclass can override it.
        /// </summary>
        public virtual bool CanExport
        {
            get { return true; }
        }

        /// <summary>
        /// Created lazily, so an export without sub pages never allocates the collection; only the
        /// HTML path renders sub pages.
        /// </summary>
        public ExcelExportCollection SubPages
        {
            get
            {
                if (_subpages == null)
                {
                    _subpages = new ExcelExportCollection();
                }
                return _subpages;
            }
        }

        /// <summary>
        /// When not null, rendered as one extra header-styled row at the bottom of the HTML grid;
        /// the spreadsheet path does not use it.
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// The new column takes the next DataTable index, so the caller's column index k maps to
        /// the k-th header added; headers must exist before values are written to them.
        /// </summary>
        public virtual void AddHeader(string title)
        {
            var colnum = _data.Columns.Count;
            _data.Columns.Add(new DataColumn(colnum.ToString(), typeof(object)));
            _names.Add(title);
        }

        /// <summary>
        /// Starts a new row; every later AddValue or AddCellValue call writes into this row until
        /// the next AddRow. With the tree layout on, depth should be 1..TreeDepth, because both
        /// BuildTree versions use it as a 1-based cell position.
        /// </summary>
        public virtual void AddRow(int depth)
        {
            _data.Rows.Add(_data.NewRow());
            _data.Rows[_data.Rows.Count - 1][0] = depth;
        }

        /// <summary>
        /// Prefixes a leading '=' with an apostrophe so the text no longer starts with '='; for
        /// example, "=1+1" becomes "'=1+1". Null, empty and any other text pass through unchanged.
        /// </summary>
        private static string DisableExcelFormulaExecution(string input)
        {
            if (string.IsNullOrEmpty(input) || input[0] != '=')
                return input;
            return "'" + input;
        }

        /// <summary>
        /// Writes into the last row at DataTable column column+1 and records the declared type for
        /// that cell. The value is stored as a string, so the spreadsheet always shows it as text
        /// whatever type is declared. Calling this before any AddRow makes rownum -1, and the row
        /// indexer throws.
        /// </summary>
        public virtual void AddValue(int column, string value, Type type)
        {
            var rownum = _data.Rows.Count - 1;
            var colnum = column + 1;
            _data.Rows[rownum][colnum] = DisableExcelFormulaExecution(value);
            _data.Rows[rownum].AcceptChanges();
            var location = new Pair<int, int>(rownum, colnum);
            _datatypes.Add(location, type);
        }

        /// <summary>
        /// Like AddValue, but keeps non-string values as their own objects, so an int, double,
        /// DateTime or bool reaches SetCellDataType with its runtime type and becomes a typed
        /// spreadsheet cell. Only a declared string type is converted and escaped.
        /// </summary>
        public virtual void AddCellValue(int column, object value, Type type)
        {
            var rownum =  _data.Rows.Count - 1;
            var colnum = column + 1;
            _data.Rows[rownum][colnum] = (type == typeof (string)) ? 
                DisableExcelFormulaExecution(Convert.ToString(value)) : value;
            _data.Rows[rownum].AcceptChanges();
            var location = new Pair<int, int>(rownum, colnum);
            _datatypes.Add(location, type);
        }

        /// <summary>
        /// Does not write the file itself: it hands this instance to the cache and redirects. The
        /// redirect ends the current response, so nothing after Export runs on this request.
        /// </summary>
        public virtual void Export(HtmlTextWriter writer)
        {
            var ds = new DataSet();
            ds.Tables.Add(_data);

			// The caching and redirect is needed to we can get a mime-type aspx page to send the.
            // binary so that the browsers don't lose their minds trying to render "reports/link.xls".
			var cacheKey = Guid.NewGuid().ToString("N"); // 32 random chars with no dashes
            // The entry must be in the cache before the redirect, because the redirect ends this
            // request.
            AddMeToCache(cacheKey);
            RedirectToAspx(cacheKey);
        }

        /// <summary>
        /// Cached with a 30-second sliding expiration and NotRemovable priority, so memory pressure
        /// does not evict it before the redirected request arrives, while an unused entry still
        /// expires.
        /// </summary>
        private void AddMeToCache(string cachekey)
        {
            HttpContext.Current.Cache.Add(
                cachekey,
                this,
                null,
                System.Web.Caching.Cache.NoAbsoluteExpiration,
                TimeSpan.FromSeconds(30),
                System.Web.Caching.CacheItemPriority.NotRemovable,
                null);
        }

        /// <summary>
        /// Passes the cache key as the ExportKey query parameter; endResponse true stops the
        /// current request here.
        /// </summary>
        private static void RedirectToAspx(string cachekey)
        {
            var url = new V1Url("~/ExcelExportFile.aspx");
            url.SetParameter("ExportKey", cachekey);
            HttpContext.Current.Response.Redirect(url.ToString(), true);
        }

        /// <summary>
        /// Entry point for the page reached by the redirect. The HTML branch adds controls to the
        /// given control and sets the page titles from Title. The binary branch writes the workbook
        /// bytes and ends the response, so it must be the last thing the page does.
        /// </summary>
        public virtual void Render(ExcelExportFile page, Control control)
        {
            if (Type == "HtmlTemplate")
            {
                this.RenderAsHtml(page, control);
                page.WorksheetName = Title;
                page.HeaderText = Title;
                page.PageTitle = Title;
            }
            else
            {
                page.Response.BinaryWrite(RenderExcelFile().ToArray());
                page.Response.CacheControl = "private";
                page.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";                
                var fileName = Title;
                // A null or empty Title falls back to "Export" as the download name.
                if (String.IsNullOrEmpty(fileName)) fileName = "Export";
                page.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + CleanFileName(fileName) + ".xlsx\"");
                page.Response.End();
            }
        }

        /// <summary>
        /// Replaces slashes, backslashes, angle brackets and spaces for the quoted
        /// Content-Disposition file name; for example, "Q1 / Q2" becomes "Q1_-_Q2".
        /// </summary>
        private static string CleanFileName(string input)
        {
            return
                input.Replace("/", "-").Replace("\\", "-").Replace(">", "-").Replace("<", "-").Replace(" ", "_");
        }

        /// <summary>
        /// Before each sub page, a table with one empty cell is added as a separator. Each sub page
        /// is then rendered through its own Render, so its Type, not this one's, decides how it is
        /// output.
        /// </summary>
        private void RenderAsHtml(ExcelExportFile page, Control control)
        {
            GridTable table = new GridTable();
            control.Controls.Add(new VallaDorControlAdapter(table));
            this.RenderHeader(table);
            this.RenderBody(table);
            this.RenderFooter(table);

            foreach(ExcelExport subpage in this.SubPages)
            {
                GridTable downBetweenPages = new GridTable();
                downBetweenPages.NewRowInDefaultBody().NewCell();
                control.Controls.Add(new VallaDorControlAdapter(downBetweenPages));
                subpage.Render(page, control);
            }
        }

        /// <summary>
        /// Header text comes from _names through the index encoded in each column's name. The tree
        /// column's header spans TreeDepth cells, so it sits above the whole stair built for the
        /// body rows.
        /// </summary>
        private void RenderHeader(GridTable table)
        {
            GridRow headrow = table.Head.NewRow();
            for (int i = 1; i < _data.Columns.Count; i++)
            {
                GridCell headcell = headrow.NewHeader("columnheader");
                int col = Int32.Parse(_data.Columns[i].ColumnName);                
                headcell.Text = (string)_names[col];

                if (this.IsTree(i))
                {
                    headcell.Attributes.Add("colspan", this.TreeDepth.ToString());
                }
            }
        }

        /// <summary>
        /// Walks rows and columns in DataTable order; cells never set hold DBNull, which renders as
        /// empty text through ToString.
        /// </summary>
        private void RenderBody(GridTable table)
        {
            for(int rownum = 0; rownum < _data.Rows.Count; rownum++)
            {
                DataRow data_row = _data.Rows[rownum];

                GridRow bodyrow = table.NewRowInDefaultBody();
                for (int i = 1; i < _data.Columns.Count; i++)
                {
                    GridCell bodycell = bodyrow.NewCell();

                    if(this.IsTree(i))
                    {
                        // BuildTree may replace bodycell with the cell at the row's depth, so the
                        // class and text below land on the indented cell rather than the first
                        // one.
                        this.BuildTree(bodyrow, (int)data_row[0], ref bodycell);
                    }

                    // Uses i for the type lookup, which is the same DataTable column index that
                    // AddValue and AddCellValue stored as colnum.
                    string classname = this.GetClassName(rownum, i);
                    if(!string.IsNullOrEmpty(classname))
                    {
                        bodycell.Class = classname;
                    }

                    bodycell.Text = data_row[i].ToString();
                }
            }
        }

        private void RenderFooter(GridTable table)
        {
            if (Footer != null)
            {
                table.NewRowInDefaultBody().NewCell("columnheader").Text = Footer;
            }
        }

        /// <summary>
        /// Only DataTable column 1, the first caller column, can be a tree, and only when TreeDepth
        /// is above 1.
        /// </summary>
        private bool IsTree(int col)
        {
            return col == 1 && this.TreeDepth > 1;
        }

        /// <summary>
        /// HTML variant: adds depth-1 more cells after the one already created, so the row holds
        /// depth cells, and lets the last one span the remaining TreeDepth-depth+1 columns. With
        /// TreeDepth 3 and depth 2, this gives one empty cell plus a cell with colspan 2. Depth 3
        /// gives three cells and no colspan.
        /// </summary>
        private void BuildTree(GridRow bodyrow, int depth, ref GridCell bodycell)
        {
            for (int j = 1; j < depth; j++)
            {
                bodycell = bodyrow.NewCell();
            }

            if (depth < TreeDepth)
            {
                int span = TreeDepth - (depth - 1);
                if (span > 1)
                {
                    bodycell.Attributes.Add("colspan", span.ToString());
                }
            }
        }

        /// <summary>
        /// Maps the declared type to a CSS class: numeric types give data-amount, DateTime gives
        /// data-date, LongTextExport gives data-longtext, any other type gives data-plain, and a
        /// null type gives no class. The dictionary indexer throws when no entry matches, so every
        /// rendered body cell needs a recorded type.
        /// </summary>
        private string GetClassName(int rownum, int colnum)
        {
            Pair<int, int> location = new Pair<int, int>(rownum, colnum);
            Type type = _datatypes[location];
            if (type == null)
            {
                return string.Empty;
            }

            if (IsNumericType(type))
            {
                return "data-amount";
            }

            if (IsDateTimeType(type))
            {
                return "data-date";
            }

            return type == typeof(LongTextExport) ? "data-longtext" : "data-plain";
        }

        /// <summary>
        /// Linear scan of _NumericTypesArray with exact type equality.
        /// </summary>
        private static bool IsNumericType(Type t)
        {
            return Array.Exists(_NumericTypesArray, delegate(Type type)
            {
                return type == t;
            });
        }

        /// <summary>
        /// Exact match on DateTime only; DateTimeOffset and nullable DateTime get data-plain.
        /// </summary>
        private static bool IsDateTimeType(Type t)
        {
            return typeof (DateTime) == t;
        }

        /// <summary>
        /// Builds the package in memory: one workbook with one worksheet and the shared stylesheet.
        /// The header goes in spreadsheet row 1 and body rows start at row 2. Column widths come
        /// last, because SetDataSize holds the final maxima only after all cells are written.
        /// </summary>
        private MemoryStream RenderExcelFile()
        {
            var stream = new MemoryStream();
            using (var spreadsheetDocument = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook, false))
            {
                var workbookpart = spreadsheetDocument.AddWorkbookPart();
                spreadsheetDocument.WorkbookPart.Workbook = new Workbook { Sheets = new Sheets() };
                var worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                var sheetData = new SheetData();
                worksheetPart.Worksheet = new Worksheet(sheetData);
                var stylesPart = workbookpart.AddNewPart<WorkbookStylesPart>();
                stylesPart.Stylesheet = GetStylesheet();
                stylesPart.Stylesheet.Save();
                var sheets = spreadsheetDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>();
                var rid = workbookpart.GetIdOfPart(worksheetPart);
                // The workbook has a single worksheet part, so this is the worksheet created
                // above.
                var worksheet = spreadsheetDocument.WorkbookPart.WorksheetParts.First().Worksheet;
                // The relationship id and SheetId 1 tie this single sheet entry to worksheetPart.
                var sheet = new Sheet
                                {
                                    Id = rid,
                                    SheetId = 1U,
                                    Name = _data.TableName
                                };
                sheets.Append(sheet);

                sheetData.AppendChild(CreateHeaderRow(worksheet));
                CreateBodyRows(worksheet, sheetData);

                int c = 5; // To get decent margins in excell

                // Visible columns are the data columns without the depth column, with the tree
                // column widened to TreeDepth cells: Columns.Count - 1 + TreeDepth - 1. With 4
                // DataTable columns and TreeDepth 3, the loop sets widths for columns 1 to 5.
                for (int i = 1; i < (_data.Columns.Count) + (TreeDepth - 1); i++) // stiched columns
                {
                    // With c = 5, the expression reduces to the stored length plus one character,
                    // truncated to a multiple of 1/256; a length of 10 gives (50 + 5) / 5 = 11.
                    var width = Math.Truncate(Convert.ToDouble(_dataLength[i] * c + 5) / c * 256) / 256;
                    SetColumnWidth(worksheet, Convert.ToUInt32(i), width);
                }
                spreadsheetDocument.Save();
            }
            // Rewinds so a reader starts at the first byte; leaving the using block has already
            // written the package into the stream.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// index holds the 1-based spreadsheet column of the last cell written, and SetDataSize
        /// records the header length for that column. After the tree column, index jumps to
        /// TreeDepth, so the next header lands just past the stair.
        /// </summary>
        private Row CreateHeaderRow(Worksheet worksheet)
        {
            var row = new Row();
            int index = 0;
            // Minus one because the first column of the underlying data is for creating the tree.
            for (int i = 1; i < _data.Columns.Count; i ++)
            {
                Cell cell = new Cell();
                bool isTree = IsTree(i);
                if (isTree)
                {
                    // The header's tree layout uses the first data row's depth. With no rows
                    // it uses depth 1.
                    object obj = _data.Rows.Count > 0 ? _data.Rows[0][0] : 1;
                    int depth = Convert.ToInt32(obj);
                    // Passing i as the row number works because the tree column is always i == 1
                    // and the header is spreadsheet row 1, so a merge reads like A1:C1.
                    cell = BuildTree(row, depth, worksheet, i, ref index);
                }
                else
                {
                    index++;
                    row.Append(cell);
                }
                cell.DataType = CellValues.InlineString;
                int col = Int32.Parse(_data.Columns[i].ColumnName);
                // The title goes into the cell BuildTree returned, which sits at the first row's
                // depth.
                cell.InlineString = new InlineString(new Text((string)_names[col]));
                SetDataSize(cell, index);
                if (isTree)
                {
                    index = TreeDepth;
                }
            }
            return row;
        }

        /// <summary>
        /// Spreadsheet row numbers start at 2 because the header is row 1, hence rownum + 2 for
        /// merge references. Cell types come from each value's runtime type, not from the types
        /// recorded in _datatypes.
        /// </summary>
        private void CreateBodyRows(Worksheet worksheet, SheetData sheetData)
        {
            for (int rownum = 0; rownum < _data.Rows.Count; rownum++)
            {
                DataRow dataRow = _data.Rows[rownum];

                var row = new Row();
                int index = 0;
                // Minus one because the first column of the underlying data is for creating the tree.
                for (int i = 1; i < _data.Columns.Count; i++)
                {
                    Cell cell = new Cell();
                    bool isTree = IsTree(i);
                    if (isTree)
                    {
                        cell = BuildTree(row, (int)dataRow[0], worksheet, rownum + 2, ref index);
                    }
                    else
                    {
                        row.AppendChild(cell);
                        index++;
                    }
                    object value = dataRow[i];
                    // Unset cells hold DBNull and fall through to the inline-string branch.
                    SetCellDataType(cell, value);
                    SetDataSize(cell, index);
                    if (isTree)
                    {
                        index = TreeDepth;
                    }
                }
                sheetData.AppendChild(row);
            }
        }

        /// <summary>
        /// Chooses the cell form from the runtime type. A DateTime becomes an OLE Automation serial
        /// number, styled date-only when the time is exactly midnight and date-and-time otherwise.
        /// A double becomes a number with the two-decimal style, an int a plain number, and a bool
        /// a Boolean cell of 1 or 0. Anything else, such as decimal, long or DBNull, becomes inline
        /// text from ToString.
        /// </summary>
        private static void SetCellDataType(Cell cell, object value)
        {
            Type type = value.GetType();
            if (type == typeof(DateTime))
            {
                DateTime dateTime = (DateTime)value;
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(dateTime.ToOADate());
                cell.StyleIndex = dateTime.TimeOfDay == TimeSpan.Zero ? _CellFormats.Date : _CellFormats.DateTime;
            }
            else if (type == typeof(double))
            {
                // The double is formatted with round-trip precision, so the cell text reads
                // back as the same double.
                string roundTripText = ((double)value).ToString("R", CultureInfo.InvariantCulture);
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(roundTripText);
                cell.StyleIndex = _CellFormats.Double;
            }
            else if (type == typeof(int))
            {
                int intValue = (int)value;
                cell.DataType = CellValues.Number;
                // No StyleIndex is set, so integers use cell format 0, General.
                cell.CellValue = new CellValue(intValue);
            }
            else if (type == typeof(bool))
            {
                bool boolValue = (bool)value;
                cell.DataType = CellValues.Boolean;
                cell.CellValue = new CellValue((boolValue ? 1 : 0));
            }
            else
            {
                InlineString inlineString = new InlineString(new List<OpenXmlElement> {new Text(value.ToString())});
                cell.InlineString = inlineString;
                cell.DataType = CellValues.InlineString;
            }
        }

        /// <summary>
        /// Spreadsheet variant: always appends TreeDepth cells, seeding each stair column's width
        /// entry with 2 so empty columns stay narrow. When depth is below TreeDepth, it merges from
        /// column depth to column TreeDepth on rowNum; TreeDepth 3 and depth 1 on row 4 give A4:C4.
        /// It returns the cell at position depth and sets index to depth, so a depth outside
        /// 1..TreeDepth throws at treeCells[depth - 1].
        /// </summary>
        private Cell BuildTree(Row row, int depth, Worksheet workSheet, int rowNum, ref int index)
        {
            var treeCells = new List<Cell>();
            for (int c = 1; c <= TreeDepth; c++)
            {
                Cell cell = new Cell();
                treeCells.Add(cell);
                row.Append(cell);
                index++;
                if (!_dataLength.ContainsKey(index))
                    _dataLength.Add(index, 2);
            }

            if (depth < TreeDepth)
            {
                int span = TreeDepth - (depth - 1);
                if (span > 1)
                {
                    MergeCells mergeCells;

                    // Reuses the worksheet's MergeCells element when present; a new one goes
                    // directly after SheetData, since the worksheet schema orders mergeCells after
                    // sheetData.
                    if (workSheet.Elements<MergeCells>().Count() > 0)
                        mergeCells = workSheet.Elements<MergeCells>().First();
                    else
                    {
                        mergeCells = new MergeCells();
                        workSheet.InsertAfter(mergeCells, workSheet.Elements<SheetData>().First());
                    }
                    string startColumn = GetColumnName(depth);
                    // depth + (TreeDepth - depth) equals TreeDepth, so the merge always ends at
                    // the last stair column.
                    string endColumn = GetColumnName(depth + (TreeDepth - depth));
                    string reference = string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2}{3}", startColumn, rowNum, endColumn, rowNum);

                    var mergeCell = new MergeCell { Reference = new StringValue(reference) };
                    mergeCells.Append(mergeCell);
                }
            }
            index = depth;
            return treeCells[depth - 1];
        }

        /// <summary>
        /// Converts a 1-based column number to letters in bijective base 26, subtracting 1 before
        /// each step so there is no zero digit. For example, 26 gives Z, and 28 gives B and then a
        /// leading A, forming AB.
        /// </summary>
        private string GetColumnName(int depth)
        {
            int num = _columnNames.Length;
            string str = "";
            while (depth > 0)
            {
                str = _columnNames[(depth - 1) % num] + str;
                depth = (depth - 1) / num;
            }
            return str;
        }

        /// <summary>
        /// Measures the characters a cell stores: the inline text for strings, otherwise the raw
        /// CellValue text, so dates count their serial number text and booleans count 1. A column's
        /// first entry is stored as measured, and a later longer value raises it, capped at
        /// _maxColumnWidth.
        /// </summary>
        private void SetDataSize(Cell cell, int index)
        {
            int length;
            if (cell.DataType == CellValues.InlineString)
            {
                length = cell.InlineString.InnerText.Length;
            }
            else
            {
                // A cell without a CellValue counts as length 0.
                length = cell.CellValue?.InnerText.Length ?? 0;
            }

            if (_dataLength.ContainsKey(index))
            {
                var currlength = _dataLength[index];
                if (length > currlength)
                {
                    _dataLength[index] = length > _maxColumnWidth ? _maxColumnWidth : length;
                }
            }
            else
            {
                _dataLength.Add(index, length);
            }
        }

        /// <summary>
        /// Width increases slightly depending on font
        /// </summary>
        private static void SetColumnWidth(Worksheet worksheet, uint Index, double dwidth, bool hidden = false)
        {
            var columns = worksheet.GetFirstChild<Columns>();
            if (columns != null)
            {
                // Matches only a Column definition covering exactly this one index in the first
                // Columns element.
                var sColumn = columns.Elements<Column>().Where(r => r.Min == Index).Where(r => r.Max == Index);
                if (sColumn.Count() > 0)
                {
                    var column = sColumn.First();
                    column.Width = dwidth;
                }
                else
                {
                    UpdateColumn(worksheet, Index, dwidth, hidden);
                }
            }
            else
            {
                UpdateColumn(worksheet, Index, dwidth, hidden);
            }
        }

        /// <summary>
        /// Builds a Columns element holding one custom-width Column for Index alone and inserts it
        /// after the worksheet's SheetProperties child.
        /// </summary>
        private static void UpdateColumn(Worksheet worksheet, uint Index, double dwidth, bool hidden = false)
        {
            Columns cs = new Columns();
            Column c = new Column
                           {
                               Min = Index,
                               Max = Index,
                               Hidden = hidden,
                               Width = dwidth,
                               CustomWidth = true
                           };
            cs.Append(c);
            worksheet.InsertAfter(cs, worksheet.GetFirstChild<SheetProperties>());
        }

        /// <summary>
        /// Children are appended in the order the stylesheet schema expects: fonts, fills, borders,
        /// cell style formats, cell formats, cell styles. The constants in the nested classes are
        /// positions in these lists, so they must follow append order.
        /// </summary>
        private static Stylesheet GetStylesheet()
        {
            var stylesheet = new Stylesheet();
            stylesheet.Append(_Fonts.Get());
            stylesheet.Append(_Fills.Get());
            stylesheet.Append(_Borders.Get());
            stylesheet.Append(_CellStyleFormats.Get());
            stylesheet.Append(_CellFormats.Get());
            stylesheet.Append(_CellStyles.Get());
            return stylesheet;
        }

        private static class _Fonts
        {
            public const uint Default = 0;

            public static Fonts Get()
            {
                var fonts = new Fonts();
                // The only font, at index 0 (_Fonts.Default): Arial, size 10.
                fonts.Append(new Font
                              {
                                  FontName = new FontName { Val = "Arial" },
                                  FontSize = new FontSize { Val = 10 },
                                  FontFamilyNumbering = new FontFamilyNumbering { Val = 2 }
                              });
                fonts.Count = (uint)fonts.ChildElements.Count;
                return fonts;
            }
        }

        /// <summary>
        /// Index 0 (none) and index 1 (gray125) are the two fills a spreadsheet reserves at the
        /// start of the fill list.
        /// </summary>
        private static class _Fills
        {
            public const uint None = 0;
            public const uint Gray125 = 1;

            public static Fills Get()
            {
                var fills = new Fills();
                fills.Append(new Fill
                              {
                                  PatternFill = new PatternFill
                                                 {
                                                     PatternType = PatternValues.None
                                                 }
                              });
                fills.Append(new Fill
                              {
                                  PatternFill = new PatternFill
                                                 {
                                                     PatternType = PatternValues.Gray125
                                                 }
                              });
                fills.Count = (uint)fills.ChildElements.Count;
                return fills;
            }
        }

        private static class _Borders
        {
            public const uint None = 0;

            public static Borders Get()
            {
                var borders = new Borders();
                // A single border with all sides empty, at index 0.
                borders.Append(new Border
                                {
                                    LeftBorder = new LeftBorder(),
                                    RightBorder = new RightBorder(),
                                    TopBorder = new TopBorder(),
                                    BottomBorder = new BottomBorder(),
                                    DiagonalBorder = new DiagonalBorder(),
                                });
                borders.Count = (uint)borders.ChildElements.Count;
                return borders;
            }
        }

        private static class _CellStyleFormats
        {
            public const uint Default = 0;

            public static CellStyleFormats Get()
            {
                var cellStyleFormats = new CellStyleFormats();
                // The single base format that FormatId points to in every cell format and in the
                // Normal cell style.
                cellStyleFormats.Append(new CellFormat
                                         {
                                             NumberFormatId = 0,
                                             FontId = 0,
                                             FillId = 0,
                                             BorderId = 0,
                                         });
                cellStyleFormats.Count = (uint)cellStyleFormats.ChildElements.Count;
                return cellStyleFormats;
            }
        }

        /// <summary>
        /// Each constant is the StyleIndex that SetCellDataType writes and the position of the
        /// matching CellFormat in Get, so the append order must match the numbering.
        /// </summary>
        private static class _CellFormats
        {
            public const uint Default = 0;
            public const uint DateTime = 1;
            public const uint Date = 2;
            public const uint Double = 3;

            public static CellFormats Get()
            {
                //General format
                var cellFormats = new CellFormats();
                cellFormats.Append(new CellFormat
                                   {
                                       BorderId = _Borders.None,
                                       FillId = _Fills.None,
                                       FontId = _Fonts.Default,
                                       NumberFormatId = _NumberFormats.General,
                                       FormatId = _CellStyleFormats.Default,
                                       ApplyNumberFormat = true
                                   });

                // Both date formats center the text; the second one takes a clone because an Open
                // XML element can have only one parent.
                Alignment textAlignment = new Alignment { Horizontal = HorizontalAlignmentValues.Center, Vertical = VerticalAlignmentValues.Center };

                //Date and time format
                cellFormats.Append(new CellFormat
                                   {
                                       BorderId = _Borders.None,
                                       FillId = _Fills.None,
                                       FontId = _Fonts.Default,
                                       NumberFormatId = _NumberFormats.DateTime,
                                       FormatId = _CellStyleFormats.Default,
                                       ApplyNumberFormat = true,
                                       Alignment = textAlignment
                                   });

                //Date format for Date Fields
                cellFormats.Append(new CellFormat
                                    {
                                        BorderId = _Borders.None,
                                        FillId = _Fills.None,
                                        FontId = _Fonts.Default,
                                        NumberFormatId = _NumberFormats.Date,
                                        FormatId = _CellStyleFormats.Default,
                                        ApplyNumberFormat = true,
                                        Alignment = (Alignment)textAlignment.Clone()
                                    });

                //Two decimal number format
                cellFormats.Append(new CellFormat
                                   {
                                       BorderId = _Borders.None,
                                       FillId = _Fills.None,
                                       FontId = _Fonts.Default,
                                       NumberFormatId = _NumberFormats.F2,
                                       FormatId = _CellStyleFormats.Default,
                                       ApplyNumberFormat = true,
                                   });
                cellFormats.Count = (uint)cellFormats.ChildElements.Count;
                return cellFormats;
            }
        }

        private static class _CellStyles
        {
            public const uint Normal = 0;

            public static CellStyles Get()
            {
                var cellStyles = new CellStyles();
                // The Normal style refers to cell style format 0, the only entry in
                // _CellStyleFormats.
                cellStyles.Append(new CellStyle
                                   {
                                       Name = "Normal",
                                       FormatId = 0,
                                       BuiltinId = 0
                                   });
                cellStyles.Count = (uint)cellStyles.ChildElements.Count;
                return cellStyles;
            }
        }

        /// <summary>
        /// Built-in number format ids, so no custom NumberingFormats list is needed: 0 General, 2
        /// two decimals, 14 short date, 22 date and time.
        /// </summary>
        private static class _NumberFormats
        {
            public const uint General = 0;
            public const uint F2 = 2;
            public const uint Date = 14;
            public const uint DateTime = 22;
        }

    }
}
