/*
 * Builds a two-dimensional summary of a detail table, grouped by configured X and Y column lists.
 * The summary is stored in BubbleList under "Summary_<Title>_Simple" and, unless BuildTable is
 * false, also added to the same DataSet as a cross-tab DataTable. Execute calls
 * GetSummaryFromProfile, which reads the Source and X, Y and V SourceColumn settings and passes
 * them to GetDataSummary. ConvertSummaryToDataTable then fills each cell through GetSummaryValue.
 * The header tables named by X/NameTable and Y/NameTable must already be in the DataSet, because
 * their rows decide the rows and columns of the result.
 */
using System;
using System.Data;

using ElviRa.Profile;

namespace ElviRa.Web.Util {
	/// <summary>
	/// summarize a dataset
	/// </summary>
	public class SummarizeGenerator :BaseGenerator
	{
		/// <summary>
		/// Default resource keys, used when the configuration has no entry; the column and row
		/// defaults share the same two keys.
		/// </summary>
		private readonly string _allColumnName = "RowName'All";
		private readonly string _nullColumnName = "RowName'None";
		private readonly string _nullRowName = "RowName'None";
		private readonly string _allRowName = "RowName'All";
		/// <summary>
		/// default constructor
		/// </summary>
		public SummarizeGenerator() {}
        /// <summary>
        /// generate the data
        /// </summary>
        /// <param name="ds">the input data</param>
		public override void Execute(DataSet ds) {
			Summary s = GetSummaryFromProfile(Config, ds);

			// The key is built from Title, so two generators with the same Title produce the same
			// key.
			BubbleList.Add("Summary_" + Title + "_Simple", s);

			if (BuildTable) {
				DataTable t = ConvertSummaryToDataTable(ds, s, Config);

				ds.Tables.Add(t);
			}
		}

		/// <summary>
		/// whether to build a table or not
		/// </summary>
		protected bool BuildTable {
			get {
				string buildTable = Config["BuildTable"].Value;
				// A missing setting means true; a value other than "true" or "false" makes
				// bool.Parse throw a FormatException.
				return buildTable != null? bool.Parse(buildTable) : true;
			}
		}
		/// <summary>
		/// a friendly name for the table being built
		/// </summary>
		protected string Title {
			get {
				return Config["Title"].Value;
			}
		}

		private string AllColumnName {
			get {
				// The ?? falls back to the default key only when the setting's Value is null.
				return Config["AllColumnName"].Value ?? _allColumnName;
			}
		}
		
		private string NullColumnName {
			get {
				return Config["NullColumnName"].Value ?? _nullColumnName;
			}
		}

		private string NullRowName
		{
			get
			{
				return Config["NullRowName"].Value ?? _nullRowName;
			}
		}

		private string AllRowName
		{
			get
			{
				return Config["AllRowName"].Value ?? _allRowName;
			}
		}

	    /// <summary>
	    /// retrieve the summary from the settings
	    /// </summary>
	    /// <param name="settings"></param>
	    /// <param name="ds"></param>
	    /// <returns></returns>
		protected Summary GetSummaryFromProfile(IProfile settings, DataSet ds) {
			string DetailTableName = settings["Source"].Value;

			// X and Y are comma-separated column lists, split in GetDataSummary; V names the
			// column whose values are summarized.
			string XDims = settings["X/SourceColumn"].Value;
			string YDims = settings["Y/SourceColumn"].Value;
			string Value = settings["V/SourceColumn"].Value;

			Summary s = GetDataSummary(ds, DetailTableName, XDims, YDims, Value);

			return s;
		}
        /// <summary>
        ///  convert the summary to a dataset
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="summary"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
		protected virtual DataTable ConvertSummaryToDataTable(DataSet ds, Summary summary, IProfile settings) {
			// Resulting layout: Name, Extra, All, then one column per Y header row, then None.
			DataTable newTable = new DataTable(Title);
			newTable.Columns.Add(new DataColumn("Name", typeof(string)));
			newTable.Columns.Add(new DataColumn("Extra", typeof(string)));
			newTable.Columns.Add(new DataColumn("All", typeof(Summary.Value)));

			//build the set of headers for the entire table
			string YHeadersTableName = settings["Y/NameTable"].Value;
			string YNameColumn = settings["Y/NameColumn"].Value;
			string YIdColumn = settings["Y/IDColumn"].Value;

			DataTable YHeadersTable = ds.Tables[YHeadersTableName];
			// Each Y header row becomes a column named by its row index and captioned with its
			// YNameColumn text, so the third header row becomes column "2"; the header table's row
			// order sets the column order.
			for (int dataTableRow = 0; dataTableRow < YHeadersTable.Rows.Count; dataTableRow++) {
				DataRow dataTableHeaderRow = YHeadersTable.Rows[dataTableRow];

				DataColumn column = new DataColumn(dataTableRow.ToString(), typeof(Summary.Value));
				column.Caption = dataTableHeaderRow[YNameColumn].ToString();
				newTable.Columns.Add(column);
			}

			newTable.Columns.Add(new DataColumn("None", typeof(Summary.Value)));


			//build the row group header

			string XHeadersTableName = settings["X/NameTable"].Value;
			string XNameColumn = settings["X/NameColumn"].Value;
			string XIdColumn = settings["X/IDColumn"].Value;
			string XSortColumn = settings["X/ExtraColumn"].Value;

			// The first row holds totals: x is "all", against "all", "null" and each Y id.
			DataRow newRowGroup = newTable.NewRow();
			newTable.Rows.Add(newRowGroup);
			newRowGroup["Name"] = ElviRa.Web.Global.Loc.Resolve(AllRowName);
			newRowGroup["Extra"] = "1";
			newRowGroup["All"] = GetSummaryValue(summary, "all", "all");

			newRowGroup["None"] = GetSummaryValue(summary, "all", "null");

			for (int dataTableRow = 0; dataTableRow < YHeadersTable.Rows.Count; dataTableRow++) {
				DataRow dataTableHeaderRow = YHeadersTable.Rows[dataTableRow];

				newRowGroup[dataTableRow.ToString()] = GetSummaryValue(summary, "all", dataTableHeaderRow[YIdColumn]);
			}

			DataTable XHeadersTable = ds.Tables[XHeadersTableName];
			// One row per X header row, in table order; Extra takes the X/ExtraColumn value, or
			// "1" when that setting is absent.
			foreach (DataRow headerRow in XHeadersTable.Rows) {
				DataRow newRow = newTable.NewRow();
				newTable.Rows.Add(newRow);
				newRow["Name"] = headerRow[XNameColumn];
				newRow["All"] = GetSummaryValue(summary, headerRow[XIdColumn], "all");
				if (XSortColumn == null) {
					newRow["Extra"] = "1";
				} else {
					newRow["Extra"] = headerRow[XSortColumn].ToString();
				}
				for (int dataTableRow = 0; dataTableRow < YHeadersTable.Rows.Count; dataTableRow++) {
					DataRow dataTableHeaderRow = YHeadersTable.Rows[dataTableRow];

					newRow[dataTableRow.ToString()] = GetSummaryValue(summary, headerRow[XIdColumn], dataTableHeaderRow[YIdColumn]);
				}
				newRow["None"] = GetSummaryValue(summary, headerRow[XIdColumn], "null");
			}

			// The last row queries the summary with x set to "null" for every column.
			DataRow newNullRowGroup = newTable.NewRow();
		    newTable.Rows.Add(newNullRowGroup);
			newNullRowGroup["Name"] = ElviRa.Web.Global.Loc.Resolve(NullRowName);
			newNullRowGroup["Extra"] = "1";
			newNullRowGroup["All"] = GetSummaryValue(summary, "null", "all");

			for (int dataTableRow = 0; dataTableRow < YHeadersTable.Rows.Count; dataTableRow++) {
				DataRow dataTableHeaderRow = YHeadersTable.Rows[dataTableRow];

				newNullRowGroup[dataTableRow.ToString()] = GetSummaryValue(summary, "null", dataTableHeaderRow[YIdColumn]);
			}
			newNullRowGroup["None"] = GetSummaryValue(summary, "null", "null");

			// The renaming comes after all cells are filled, because the code above addresses
			// these columns as "All", "None" and "Extra", names that stop working once they are
			// changed.
			newTable.Columns["Extra"].Caption = "#hidden#";
			newTable.Columns["All"].ColumnName = ElviRa.Web.Global.Loc.Resolve(AllColumnName);
			newTable.Columns["None"].ColumnName = ElviRa.Web.Global.Loc.Resolve(NullColumnName);
			newTable.Columns["Extra"].ColumnName = ElviRa.Web.Global.Loc.Resolve("RowName'Extra");

			// Accepting changes marks all the added rows as Unchanged before the table is
			// returned.
			newTable.AcceptChanges();

			return newTable;

		}
        /// <summary>
        /// retrieve the value from the summary
        /// </summary>
        /// <param name="summary"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
		protected object GetSummaryValue(Summary summary, object x, object y) {
			// Each key is wrapped in parentheses, so x = 5 and y = "all" become the tuples "(5)"
			// and "(all)".
			Summary.Tuple [] sumDimensions = new Summary.Tuple[] {
				new Summary.Tuple("(" +x.ToString() + ")"),
				new Summary.Tuple("(" + y.ToString() + ")") };
			Summary.Coordinate c = new Summary.Coordinate(sumDimensions);
			Summary.Value summaryValue = summary.GetValue(c);
			 // A cell the summary has no value for becomes DBNull.Value, which the
			 // Summary.Value-typed columns accept.
			 if (summaryValue != null) {
				 return summaryValue;
			 } else {
				 return DBNull.Value;
			 }
		}

        /// <summary>
        /// retrieve the summary
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="DetailTableName"></param>
        /// <param name="XDims"></param>
        /// <param name="YDims"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
		protected Summary GetDataSummary(DataSet ds, string DetailTableName, string XDims, string YDims, string Value) {
			DataTable table = ds.Tables[DetailTableName];
			// The first array groups by the X columns and the second by the Y columns, so "A,B"
			// becomes {"A","B"}.
			string[][] groupBy = new string[][] {
				XDims.Split(','),
				YDims.Split(',') };

			// The DataView is built over the whole detail table, with no filter or sort applied.
			Summary summary = new DataSummary(new DataView(table), Value, groupBy);

			return summary;
		}
	}
}
