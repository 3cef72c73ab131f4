/*
 * Builds a spreadsheet in a GridTable that grows on demand: the indexer pads rows and cells up to
 * the requested position before returning the cell, and Render writes the table out.
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Util
{

	public class ExcelFile
	{
		private string _filename = "excel.xls";
		private readonly GridTable _table;

		public ExcelFile()
		{
			_table = new GridTable();
		}

		public string FileName
		{
			get { return _filename; }
			set { _filename = value; }
		}

		public GridTable Table
		{
			get { return _table; }
		}

		public GridCell this[int row, int column]
		{
			get 
			{
				EnsureCellExists(row, column);
				return _table.Rows[row].Cells[column];
			}
		}

		public void Render(HtmlTextWriter writer)
		{
			_table.Render(writer);
		}

		/// <summary>
		/// Indexes are zero-based: row 2 of an empty table makes three NewRowInDefaultBody calls,
		/// for i = 0, 1 and 2.
		/// </summary>
		private void EnsureCellExists(int rownum, int colnum)
		{
			if(_table.Rows.Count <= rownum)
			{
				for (int i = _table.Rows.Count; i <= rownum; i++) {
					_table.NewRowInDefaultBody();
				}
			}
			GridRow row = _table.Rows[rownum];
			if(row.Cells.Count <= colnum)
			{
				for (int i = row.Cells.Count; i <= colnum; i++) {
					row.NewCell();
				}
			}
		}
	}
}
