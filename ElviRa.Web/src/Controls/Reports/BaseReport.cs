/*
 * Renders a configured report. It runs the DataQuery items into a DataSet, takes the table named
 * by Settings/MainTable, and draws its rows and columns that hold data as a grid under an action
 * bar with an Export link. Child-control creation sets up the empty grid. At pre-render, if
 * Enabled, RebuildTable clears it and DrawTable fills it. RenderChildren then writes the grid,
 * preceded by an Excel export when the "export" postback set bExportGrid. Cell values are strings
 * or Summary.Value objects. Tooltips read the same row and column from other tables of the
 * DataSet. Any error while drawing is shown as an exception widget inside the grid.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controls.Reports
{
    /// <summary>
    ///     Base report control.
    /// </summary>
    public class BaseReport : Widget, IPostBackEventHandler
    {
        /// <summary>
        ///     Report container.
        /// </summary>
        private readonly V1Div InnerDiv = new V1Div("report");

        /// <summary>
        ///     Inner flag indicating whether cell title format is known.
        /// </summary>
        private bool _celltitleKnown;

        /// <summary>
        ///     Reference to cell title format.
        /// </summary>
        private string _celltitleformat;

        /// <summary>
        ///     Reference to cell title parameters.
        /// </summary>
        private object[] _celltitleparameters;

        /// <summary>
        ///     Value format string.
        /// </summary>
        private string _formatstring;
        /// <summary>
        /// Non-null only when an export was requested. While it is set, DrawTable copies every
        /// header, row and value into it as well as into the grid.
        /// </summary>
        private ExcelExport _excelexport;
        /// <summary>
        /// Set by RaisePostBackEvent. It is read at pre-render, which in the page lifecycle runs
        /// after postback events, so the export is built in the same request.
        /// </summary>
        private bool bExportGrid;
        /// <summary>
        /// Cached on first read. A missing setting stays null, so it is looked up again on every
        /// access.
        /// </summary>
        private string _maintablename;
        private string _celltitlestyle;
        private string _celltitlesummaries;

        /// <summary>
        /// Created in InternalCreateChildControls. RebuildTable and DrawTable use it, so child
        /// controls must exist before they run.
        /// </summary>
        private GridTable DataTable;

        /// <summary>
        /// Cached on first read. A missing ValueFormat is stored as an empty string, which
        /// FormatValue treats as "use the default format".
        /// </summary>
        private string ValueFormatString
        {
            get
            {
                if (_formatstring == null)
                {
                    _formatstring = Config["Settings/ValueFormat"].Value;
                    if (_formatstring == null)
                    {
                        _formatstring = string.Empty;
                    }
                }
                return _formatstring;
            }
        }

        private string MainTableName
        {
            get
            {
                if (_maintablename == null)
                {
                    _maintablename = Config["Settings/MainTable"].Value;
                }
                return _maintablename;
            }
        }

        protected ExcelExport ExcelExport
        {
            get { return _excelexport; }
            set { _excelexport = value; }
        }

        /// <summary>
        /// Resolves the configured title through localization. Without one it falls back to the
        /// literal "Report", so it never returns null.
        /// </summary>
        private string ReportTitle
        {
            get
            {
                string title = Config["ReportTitle"].Value;
                if (title != null)
                {
                    return Global.Loc.Resolve(title);
                }
                return "Report";
            }
        }

        private string CellTitleStyle
        {
            get
            {
                if (_celltitlestyle == null)
                {
                    _celltitlestyle = Config["CellTitleStyle"].Value;
                }
                return _celltitlestyle;
            }
        }

        private string CellTitleSummaries
        {
            get
            {
                if (_celltitlesummaries == null)
                {
                    _celltitlesummaries = Config["CellTitle/Summaries"].Value;
                }
                return _celltitlesummaries;
            }
        }

        /// <summary>
        /// Evaluated again on every access, with this report as the source and ContextAsset as the
        /// asset. Without an EnabledPredicate the report is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                String p = Config["EnabledPredicate"].Value;
                if (p != null)
                {
                    PredicateArguments _predicateArgs = new PredicateArguments();
                    _predicateArgs.Source = this;
                    _predicateArgs.Asset = ContextAsset;
                    return Predicate.EvaluateToken(p, _predicateArgs);
                }
                return true;
            }
        }

        /// <summary>
        ///     Prepares data set.
        /// </summary>
        /// <returns> </returns>
        private DataSet PrepareData()
        {
            //prepare bubbles
            var bubbles = new BubbleList();
            // PopulateBubbleList fills the bubble list, which the generator receives together with
            // the query items and Meta.
            PopulateBubbleList(bubbles);

            //get q values
            IGenerator generator = new DataSetGenerator();
            generator.Initialize(Config["DataQuery/Items"], Meta, bubbles);
            var ds = new DataSet("ReportData");
            // The generator fills the DataSet with the main table and any summary tables that
            // GetCellTitle later reads by name.
            generator.Execute(ds);
            return ds;
        }

        /// <summary>
        ///     Builds the report table.
        /// </summary>
        protected override void InternalCreateChildControls()
        {
            base.InternalCreateChildControls();

            // The action bar is added first so it sits above the grid inside InnerDiv.
            InnerDiv.AddControl(CreateActionBar());

            DataTable = new GridTable();

            DataTable.AddClass("ReportGrid");
            DataTable.Attributes.Add("border", "0");
            DataTable.Attributes.Add("cellspacing", "0");
            DataTable.Attributes.Add("cellpadding", "0");
            var body = new V1Div("section-body");
            body.AddControl(DataTable);

            InnerDiv.AddControl(body);
        }

        private HyperLink CreateExport()
        {
            var link = new HyperLink { CssClass = "button config-btn" };
            link.Text = Global.Loc.Resolve("Link'Export");
            // The link posts back to this control with the argument "export", which
            // RaisePostBackEvent recognises.
            link.NavigateUrl = Page.ClientScript.GetPostBackClientHyperlink(this, "export");
            Page.ClientScript.RegisterHiddenField("no_flush", "true");

            return link;
        }

        private V1ControlRenderer CreateActionBar()
        {
            var title = new TitleBar(Config.Path) { Title = "&nbsp;" };

            title.AddRight(CreateExport());

            return title;
        }

        /// <summary>
        ///     Rebuilds the table.
        /// </summary>
        private void RebuildTable()
        {
            // Only the report's own Controls are cleared. Rendering goes through InnerDiv, which
            // still holds the action bar and the grid.
            Controls.Clear();

            // Empties the grid so that a repeated rebuild does not add rows a second time.
            DataTable.Clear();
            // A new export is created on each rebuild so it only holds what this DrawTable call
            // adds.
            if (bExportGrid)
            {
                ExcelExport = new ExcelExport();
                if (ReportTitle != null)
                {
                    ExcelExport.Title = ReportTitle;
                }
                else
                {
                    ExcelExport.Title = "Export";
                }
            }

            DrawTable();
        }

        /// <summary>
        ///     Draws the table.
        /// </summary>
        private void DrawTable()
        {
            try
            {
                //execute query keeping track of bits being used as we go
                DataSet ds = PrepareData();
                // A missing main table throws here. The catch below then shows the error inside
                // the grid.
                if (!ds.Tables.Contains(MainTableName))
                {
                    throw new Exception("DataSet does not contain table named '" + MainTableName + "'");
                }
                DataTable data = ds.Tables[MainTableName];

                // Only these rows and columns are drawn. The loops below still walk the full table
                // and skip the others.
                ArrayList rows = GetVisibleRows(data);
                ArrayList cols = GetVisibleColumns(data);

                GridRow headerRow = this.DataTable.Head.NewRow();
                headerRow.Class = "header";

                GridCell headerCell = null;
                headerRow.AddClass("r0");

                // Builds the header. The first visible column gets a blank cell, and the other
                // visible columns get their caption passed through FormatColumnHeader.
                foreach (DataColumn column in data.Columns)
                {
                    if (cols.Contains(column))
                    {
                        string columnHeader;
                        headerCell = headerRow.NewCell();
                        if (headerRow.Cells.Count == 1)
                        {
                            headerCell.AddControl("&nbsp;");
                        }
                        else if (headerRow.Cells.Count == 2)
                        {
                            columnHeader = GetColumnHeader(column);
                            headerCell.Text = FormatColumnHeader(Config, columnHeader);
                        }
                        else
                        {
                            columnHeader = GetColumnHeader(column);
                            headerCell.Text = FormatColumnHeader(Config, columnHeader);
                        }
                        // The header is HTML-encoded after formatting, so the export receives the
                        // encoded text too.
                        headerCell.Text = HttpUtility.HtmlEncode(headerCell.Text);
                        if (ExcelExport != null)
                        {
                            ExcelExport.AddHeader(headerCell.Text);
                        }
                    }
                }

                // If completely empty, display a single "No Data" cell.
                if (rows.Count == 0)
                {
                    GridRow row = this.DataTable.NewRowInDefaultBody();

                    GridCell noDataCell = row.NewCell();
                    noDataCell.Attributes.Add("class", "NoData");
                    noDataCell.Attributes.Add("colspan", DataTable.MaximumCells.ToString());
                    noDataCell.Text = Global.Loc.Resolve("Report'Error'NoData");
                    return;
                }

                // The name of the depth column comes from localization. Every drawn row must have
                // it with an integer value, or int.Parse throws and the catch takes over.
                string depthcol = Global.Loc.Resolve("RowName'Extra");
                if (ExcelExport != null)
                {
                    // The tree depth starts at 1 and grows to the deepest row seen.
                    ExcelExport.TreeDepth = 1;
                }

                // Walks the full table instead of the visible list, so i and k stay the main
                // table's own indexes, which GetCellTitle needs to find the same cell in the
                // summary tables.
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    DataRow row = data.Rows[i];
                    if (!rows.Contains(row))
                    {
                        continue;
                    }
                    GridRow contentRow = this.DataTable.NewRowInDefaultBody("gg");

                    int depth = int.Parse(row[depthcol].ToString());
                    if (ExcelExport != null)
                    {
                        if (depth > ExcelExport.TreeDepth)
                        {
                            ExcelExport.TreeDepth = depth;
                        }
                    }

                    // colCtr counts visible columns only and serves as the export's column index.
                    int colCtr = 0;
                    for (int k = 0; k < data.Columns.Count; k++)
                    {
                        DataColumn column = data.Columns[k];
                        if (!cols.Contains(column))
                        {
                            continue;
                        }
                        GridCell cell = contentRow.NewCell("gg");

                        // The first visible cell is indented by depth minus one em, so depth 3
                        // gives "text-indent: 2em;". It also starts a new export row.
                        if (colCtr == 0)
                        {
                            cell.Attributes.Add("style", "text-indent: " + (depth - 1).ToString() + "em;");
                            if (ExcelExport != null)
                            {
                                ExcelExport.AddRow(depth);
                            }
                        }

                        object obj = row[column];
                        string title = GetCellTitle(Config, ds, i, k);
                        if (title != null)
                        {
                            cell.Attributes.Add("title", HttpUtility.HtmlEncode(title));
                        }

                        // Empty values show as a non-breaking space and go to the export as an
                        // empty string.
                        if (obj == DBNull.Value)
                        {
                            cell.Text = "&nbsp;";
                            if (ExcelExport != null)
                            {
                                ExcelExport.AddValue(colCtr, string.Empty, typeof (string));
                            }
                        }
                        else
                        {
                            string txt;
                            Type type;
                            // Non-string values are cast to Summary.Value. Any other type throws
                            // InvalidCastException, which the catch below turns into an error row
                            // after the rows already drawn.
                            if (obj is string)
                            {
                                txt = obj.ToString();
                                type = typeof (string);
                            }
                            else
                            {
                                var sum = (Summary.Value) obj;
                                txt = FormatValue(sum.Sum);
                                type = typeof (double);
                            }
                            // The encoded text is what both the grid and the export receive.
                            txt = HttpUtility.HtmlEncode(txt);
                            var span = new V1Span();
                            span.AddControl(txt);
                            cell.AddControl(span);
                            if (ExcelExport != null)
                            {
                                ExcelExport.AddValue(colCtr, txt, type);
                            }
                        }
                        colCtr++;
                    }
                }
            }
            catch (Exception e)
            {
                GridRow row = this.DataTable.NewRowInDefaultBody();
                GridCell cell = row.NewCell();
                cell.AddControl(CreateExceptionWidget(e));
            }
        }

        /// <summary>
        ///     Gets the appropriate column header.
        /// </summary>
        /// <param name="dc"> </param>
        /// <returns> </returns>
        private string GetColumnHeader(DataColumn dc)
        {
            return dc.Caption ?? dc.ColumnName;
        }

        /// <summary>
        ///     Formats the value.
        /// </summary>
        /// <param name="val"> </param>
        /// <returns> </returns>
        private string FormatValue(double val)
        {
            // ValueFormatString fills _formatstring, which is then used with the value as {0}.
            // Without a configured format, 3.14159 becomes "3.14".
            if (ValueFormatString != string.Empty)
            {
                return string.Format(_formatstring, val);
            }
            return string.Format("{0:0.00}", val);
        }

        /// <summary>
        ///     Gets the visible rows.
        /// </summary>
        /// <param name="table"> </param>
        /// <returns> </returns>
        private ArrayList GetVisibleRows(DataTable table)
        {
            // A row is kept if any column other than the first (the name column) and other than
            // those captioned "#hidden#" (case-insensitive) has a non-null value. A row with only
            // a name is dropped.
            var rows = new ArrayList();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];

                for (int column = 0; column < table.Columns.Count; column++)
                {
                    if (column == 0)
                    {
                        continue; //skip name column
                    }
                    DataColumn col = table.Columns[column];
                    if (col.Caption.EqualsIgnoringCase("#hidden#"))
                    {
                        continue;
                    }

                    object val = row[col];
                    if (val != DBNull.Value)
                    {
                        rows.Add(row);
                        break;
                    }
                }
            }

            return rows;
        }

        /// <summary>
        ///     Gets the visible columns.
        /// </summary>
        /// <param name="table"> </param>
        /// <returns> </returns>
        private ArrayList GetVisibleColumns(DataTable table)
        {
            // Columns captioned "#hidden#" are dropped. Every other column is kept, except the
            // last one, which is kept only if at least one row has a value in it. An empty column
            // set gives an empty list.
            var columns = new ArrayList();
            int lastcol = table.Columns.Count - 1;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataColumn col = table.Columns[i];
                if (col.Caption.EqualsIgnoringCase("#hidden#"))
                {
                    continue;
                }

                if (i == lastcol)
                {
                    for (int row = 0; row < table.Rows.Count; row++)
                    {
                        DataRow r = table.Rows[row];
                        object val = r[col];
                        if (val != DBNull.Value)
                        {
                            columns.Add(col);
                            break;
                        }
                    }
                }
                else
                {
                    columns.Add(col);
                }
            }
            return columns;
        }

        /// <summary>
        /// Runs once per instance, guarded by _celltitleKnown. The first slots are reserved for
        /// computed values: three for the Quotient style or the default style, and one per
        /// comma-separated name in CellTitle/Summaries for the Sum style. Localized labels from
        /// CellTitle/Labels follow them. For example, style Sum, summaries "A,B" and labels "X,Y"
        /// give four slots: {0} and {1} for sums, {2} and {3} for the resolved labels.
        /// </summary>
        private void GetCellTitleFormat(IProfile Template)
        {
            if (!_celltitleKnown)
            {
                _celltitleformat = Template["CellTitle"].Value;

                int buildins;
                if (CellTitleStyle == "Quotient")
                {
                    buildins = 3;
                }
                else if (CellTitleStyle == "Sum")
                {
                    string summaries = CellTitleSummaries;
                    string[] summaryList = summaries.Split(',');
                    buildins = summaryList.Length;
                }
                else
                {
                    buildins = 3;
                }
                string list = Template["CellTitle/Labels"].Value;
                if (list == null)
                {
                    _celltitleparameters = new object[buildins];
                }
                else
                {
                    string[] toolparams = list.Split(',');
                    _celltitleparameters = new object[buildins + toolparams.Length];
                    for (int i = 0; i < toolparams.Length; i++)
                    {
                        _celltitleparameters[i + buildins] = Global.Loc.Resolve(toolparams[i]);
                    }
                }
                _celltitleKnown = true;
            }
        }

        /// <summary>
        ///     Gets the cell title.
        /// </summary>
        /// <param name="Template"> </param>
        /// <param name="ds"> </param>
        /// <param name="rowid"> </param>
        /// <param name="colid"> </param>
        /// <returns> </returns>
        private string GetCellTitle(IProfile Template, DataSet ds, int rowid, int colid)
        {
            // The first column never gets a tooltip.
            if (colid == 0)
            {
                return null; //hack to not show first column tooltip
            }
            // Makes sure the format and parameter array are ready before the array is filled for
            // this cell.
            GetCellTitleFormat(Template);

            DataTable maintable = ds.Tables[MainTableName];
            DataRow row = maintable.Rows[rowid];
            DataColumn col = maintable.Columns[colid];

            object obj = row[col];

            if (_celltitleformat == null)
            {
                return null;
            }

            // Quotient reads the cell at the same row and column index from the first three tables
            // named in CellTitle/Summaries. Any value that is not a Summary.Value counts as 0.
            if (CellTitleStyle == "Quotient")
            {
                string summaries = CellTitleSummaries;
                string[] summaryList = summaries.Split(',');

                object o1 = ds.Tables[summaryList[0]].Rows[rowid][colid];
                object o2 = ds.Tables[summaryList[1]].Rows[rowid][colid];
                object o3 = ds.Tables[summaryList[2]].Rows[rowid][colid];

                var sum1 = o1 as Summary.Value;
                var sum2 = o2 as Summary.Value;
                var sum3 = o3 as Summary.Value;

                double v1 = 0, v2 = 0, v3 = 0;
                if (sum1 != null)
                {
                    v1 = sum1.Sum;
                }
                if (sum2 != null)
                {
                    v2 = sum2.Sum;
                }
                if (sum3 != null)
                {
                    v3 = sum3.Sum;
                }
                _celltitleparameters[0] = v1;
                _celltitleparameters[1] = v2;
                _celltitleparameters[2] = v3;
            }
            else if (CellTitleStyle == "Sum")
            {
                string summaries = CellTitleSummaries;
                string[] summaryList = summaries.Split(',');
                for (int i = 0; i < summaryList.Length; i++)
                {
                    string summary = summaryList[i];
                    object o = ds.Tables[summary].Rows[rowid][colid];
                    var sum1 = o as Summary.Value;
                    if (sum1 == null)
                    {
                        _celltitleparameters[i] = 0;
                    }
                    else
                    {
                        _celltitleparameters[i] = sum1.Sum;
                    }
                }
            }
            else
            {
                var sum = obj as Summary.Value;
                if (sum == null)
                {
                    return null;
                }
                _celltitleparameters[0] = sum.Count;
                _celltitleparameters[1] = sum.CountValid;
                _celltitleparameters[2] = sum.Sum;
            }
            // Unescape newline, carriage return and tab sequences so tooltips can span multiple lines
            return string.Format(_celltitleformat, _celltitleparameters).Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\t", "\t");
        }

        /// <summary>
        ///     Format column header.
        /// </summary>
        /// <param name="Template"> </param>
        /// <param name="value"> </param>
        /// <returns> </returns>
        private static string FormatColumnHeader(IProfile Template, string value)
        {
            // Without a ColumnFormat the header is returned unchanged. Otherwise {0} is the header
            // and the localized labels fill {1} onward, so "{0} ({1})" with labels "Unit" gives
            // "Sales (" + resolved Unit + ")".
            string columnFormat = Template["ColumnFormat"].Value;
            if (columnFormat == null)
            {
                return value;
            }

            string[] parameters;
            object[] parameterList;
            string localizedLabels = Template["ColumnFormat/Labels"].Value;
            if (localizedLabels == null)
            {
                parameterList = new object[1];
                parameters = new string[0];
            }
            else
            {
                parameters = localizedLabels.Split(',');
                parameterList = new object[1 + parameters.Length];
            }

            parameterList[0] = value;

            for (int i = 0; i < parameters.Length; i++)
            {
                parameterList[i + 1] = Global.Loc.Resolve(parameters[i]);
            }

            return string.Format(columnFormat, parameterList);
        }


        /// <summary>
        ///     Pre rendering used to rebuild the table.
        /// </summary>
        /// <param name="e"> Event of parameter. </param>
        protected override void InternalOnPreRender(EventArgs e)
        {
            // When disabled, the grid is never filled, and RenderChildren writes nothing.
            if (Enabled)
            {
                RebuildTable();
            }

            base.InternalOnPreRender(e);
        }

        /// <summary>
        ///     Renders the report.
        /// </summary>
        /// <param name="writer"> Writer that output should be sent to. </param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            if (!Enabled)
            {
                return;
            }

            writer.WriteLine(string.Empty);

            // The export filled during DrawTable is written first, ahead of the report markup.
            if (ExcelExport != null)
            {
                ExcelExport.Export(writer);
            }
            InnerDiv.Render(writer);
        }


        public void RaisePostBackEvent(string eventArgument)
        {
            // Only the first space-separated token is checked, case-insensitively. The export
            // itself is built later, at pre-render.
            string[] commands = eventArgument.Split(' ');

            if (commands[0].EqualsIgnoringCase("EXPORT"))
            {
                bExportGrid = true;
            }
        }
    }
}
