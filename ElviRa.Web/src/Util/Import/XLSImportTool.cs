using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ElviRa.Meta;
using ElviRa.Web.Util.Import;

namespace ElviRa.Web.Import
{
    /// <summary>
    /// Imports new assets from an .xlsx workbook. Each worksheet is named after an asset type, its
    /// first row holds attribute names, and every further row becomes one new asset of that type,
    /// its values written through the attribute modifier's write rules and saved as an import. A
    /// sheet or row that fails is recorded as an error and the rest go on.
    /// </summary>
    public class XLSImportTool
    {
        private readonly string _fileName;
        private readonly IAttributeModifier _modifier;
        private readonly IServices _services;
        private readonly IMetaModel _meta;

        public XLSImportTool(string fileName, IAttributeModifier modifier, IServices services, IMetaModel meta)
        {
            _fileName = fileName;
            _modifier = modifier;
            _services = services;
            _meta = meta;
        }

        public XLSImportStatus Import(Stream stream)
        {
            var saved = new AssetList();
            var errors = new List<XLSImportError>();
            SpreadsheetDocument document;
            try
            {
                document = SpreadsheetDocument.Open(stream, false);
            }
            catch (Exception ex)
            {
                // Not a readable .xlsx workbook: one error, named after the file.
                errors.Add(new XLSImportError(_fileName, ex));
                return new XLSImportStatus(saved, errors);
            }
            using (document)
            {
                var workbook = document.WorkbookPart;
                var strings = workbook.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(item => item.InnerText).ToList();
                foreach (var sheet in workbook.Workbook.Descendants<Sheet>())
                {
                    IAssetType assetType;
                    try
                    {
                        assetType = _meta.GetAssetType(sheet.Name);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(new XLSImportError(sheet.Name, ex));
                        continue;
                    }
                    var rows = ((WorksheetPart)workbook.GetPartById(sheet.Id)).Worksheet.Descendants<Row>().ToList();
                    if (rows.Count == 0)
                        continue;
                    var header = Values(rows[0], strings);
                    foreach (var row in rows.Skip(1))
                    {
                        var values = Values(row, strings);
                        if (values.Count == 0)
                            continue;
                        try
                        {
                            var asset = new StandardAsset(assetType);
                            foreach (var cell in values)
                            {
                                var definition = assetType.GetAttributeDefinition(header[cell.Key]);
                                var value = definition.Coerce(cell.Value);
                                asset.SetAttributeValue(definition, value);
                                _modifier.ApplyWriteRules(asset, definition, value);
                            }
                            // Listed under its saved oid, so each new asset counts once in the status.
                            saved.Add(new StandardAsset(_services.Save(asset, ElviRa.Services.SaveReason.ImportAsset, null)));
                        }
                        catch (Exception ex)
                        {
                            errors.Add(new XLSImportError(sheet.Name, (int?)row.RowIndex?.Value, ex));
                        }
                    }
                }
            }
            return new XLSImportStatus(saved, errors);
        }

        /// <summary>
        /// The row's non-empty cell texts by column letters ("A", "B", ...); shared strings are
        /// looked up in the workbook's table.
        /// </summary>
        private static Dictionary<string, string> Values(Row row, IList<string> strings)
        {
            var values = new Dictionary<string, string>();
            foreach (var cell in row.Elements<Cell>())
            {
                var text = cell.DataType?.Value == CellValues.SharedString ? strings[int.Parse(cell.CellValue.Text)]
                    : cell.DataType?.Value == CellValues.InlineString ? cell.InlineString?.InnerText
                    : cell.CellValue?.Text;
                if (!string.IsNullOrEmpty(text))
                    values[new string(cell.CellReference.Value.TakeWhile(char.IsLetter).ToArray())] = text;
            }
            return values;
        }
    }
}
