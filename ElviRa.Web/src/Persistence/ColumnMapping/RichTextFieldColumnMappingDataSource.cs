/*
 * Turns one item's rich-text column into a field view model. The raw text from the column term is
 * passed through RichTextCleaner for the displayed value, while the uncleaned value goes to the
 * read-only check. The label, visibility, token, required flag, data type and importance come from
 * the column term and the item.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping {
    /// <summary>
    /// Rich text is cleaned before display; editability is checked against the raw value.
    /// </summary>
    public class RichTextFieldColumnMappingDataSource : ColumnMappingDataSource {
        public RichTextFieldColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager,
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }

        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            // GetRawText is used here, not GetValue; the ToString call below throws if this
            // returns null.
            var richTextValue = ColumnTerm.GetRawText(args);
            
            // Editing needs three things: the term is editable, the item is writable, and the
            // attribute is writable for the raw value. GetAttribute must return an attribute here,
            // because its Definition is read with no null check.
            return new RichTextFieldViewModel {
                Label = Localizer.Resolve(ColumnTerm.Title),
                Value = RichTextCleaner.CleanForDisplay(richTextValue.ToString()),
                IsVisible = ColumnTerm.IsVisible(ambit),
                Name = ColumnTerm.Token,
                IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(richTextValue, asset),
                IsRequired = ColumnTerm.IsRequired,
                FieldType = ColumnTerm.GetDataType(args),
                IsImportant = Helper.IsImportant(asset, ColumnTerm.GetAttribute(args, asset).Definition),
                IsNeverEditable = Column.IsNeverEditable,
                Description = Helper.GetDescriptionText(Column)
            };
        }
    }
}
