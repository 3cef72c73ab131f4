/*
 * Builds small .xlsx workbooks in memory with the Open XML SDK and runs XLSImportTool on them,
 * with IServices.Save recording each saved asset and returning a new oid. The tests check that
 * each data row under a header row becomes one asset of the sheet's type, that a bad row or an
 * unknown sheet gives an error without stopping the rest, and that a stream that is no workbook
 * gives one error named after the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ElviRa.Meta;
using ElviRa.Web.Import;
using ElviRa.Web.Util.Import;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The import of new assets from an .xlsx workbook (Import controller).</summary>
	public class XlsImportTests {
		/// <summary>
		/// Filled by the Save callback in import order; both fields are per test, as xUnit makes a
		/// new instance for each.
		/// </summary>
		readonly List<Asset> _saved = new List<Asset>();
		readonly Mock<IAttributeModifier> _modifier = new Mock<IAttributeModifier>();

		XLSImportStatus Import(Stream stream) {
			var services = new Mock<IServices>();
			// Only saves with reason ImportAsset and a null third argument match; oids count up
			// with the number saved so far, so the first asset gets 1001.
			services.Setup(s => s.Save(It.IsAny<Asset>(), ElviRa.Services.SaveReason.ImportAsset, null))
				.Returns((Asset a, ElviRa.Services.SaveReason r, string c) => { _saved.Add(a); return new Oid(a.AssetType, 1000 + _saved.Count); });
			return new XLSImportTool("book.xlsx", _modifier.Object, services.Object, Env.Meta).Import(stream);
		}

		// Each sheet is (name, rows); a cell is a string (inline string) or a number.
		static Stream Workbook(params (string name, object[][] rows)[] sheets) {
			var stream = new MemoryStream();
			// Disposing the document writes the package into the stream before it is rewound and
			// read.
			using (var doc = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook)) {
				var book = doc.AddWorkbookPart();
				book.Workbook = new Workbook(new Sheets());
				uint id = 1;
				foreach (var (name, rows) in sheets) {
					var part = book.AddNewPart<WorksheetPart>();
					var data = new SheetData();
					uint r = 1;
					foreach (var row in rows) {
						var xrow = new Row { RowIndex = r };
						for (var c = 0; c < row.Length; c++) {
							// Column index 0 on row 2 gives A2; only columns A to Z can be made
							// this way.
							var cell = new Cell { CellReference = (char)('A' + c) + r.ToString() };
							// Strings become inline strings, so no shared-string part is needed;
							// anything else is written through ToString as a number.
							if (row[c] is string s) { cell.DataType = CellValues.InlineString; cell.InlineString = new InlineString(new Text(s)); }
							else cell.CellValue = new CellValue(row[c].ToString());
							xrow.Append(cell);
						}
						data.Append(xrow);
						r++;
					}
					part.Worksheet = new Worksheet(data);
					// SheetId counts from 1 and each sheet points at its worksheet part by
					// relationship id.
					book.Workbook.Sheets.Append(new Sheet { Name = name, SheetId = id++, Id = book.GetIdOfPart(part) });
				}
			}
			stream.Position = 0;
			return stream;
		}

		[Fact]
		public void EachRowBecomesANewAssetOfTheSheetsType() {
			var status = Import(Workbook(("Story", new[] {
				new object[] { "Name", "Estimate" }, new object[] { "First", 3 }, new object[] { "Second", 5 } })));
			Assert.Empty(status.Errors);
			Assert.Equal(2, status.TotalSaved());
			Assert.Equal(new object[] { "First", "Second" }, _saved.Select(a => a.GetAttribute("Name").Value).ToArray());
			Assert.Equal(5.0, System.Convert.ToDouble(_saved[1].GetAttribute("Estimate").Value));
			// Four calls: two data rows with two attributes each.
			_modifier.Verify(m => m.ApplyWriteRules(It.IsAny<Asset>(), It.IsAny<IAttributeDefinition>(), It.IsAny<object>()), Times.Exactly(4));
		}

		// A bad row and an unknown sheet are recorded; the other rows are still saved.
		[Fact]
		public void FailingRowsAndSheetsAreRecordedAndTheRestGoOn() {
			var status = Import(Workbook(
				("Story", new[] { new object[] { "Name", "Estimate" }, new object[] { "Bad", "many" }, new object[] { "Good", 1 } }),
				("Nothing", new[] { new object[] { "Name" }, new object[] { "x" } })));
			Assert.Equal(1, status.TotalSaved());
			// The bad row is row 2 of Story, the header being row 1; the unknown sheet Nothing has
			// no row index, which shows as empty.
			Assert.Equal(new[] { "Story:2", "Nothing:" }, status.Errors.Select(e => e.SheetName + ":" + e.RowIndex).ToArray());
		}

		[Fact]
		public void AFileThatIsNoWorkbookGivesOneErrorNamedAfterIt() {
			var status = Import(new MemoryStream(new byte[] { 1, 2, 3 }));
			// With no readable package there is no sheet, so the single error takes the file name
			// given to XLSImportTool.
			Assert.Equal("book.xlsx", Assert.Single(status.Errors).SheetName);
			Assert.Equal(0, status.TotalSaved());
		}
	}
}
