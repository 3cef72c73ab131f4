/*
 * Builds the checkbox field view model for one asset. It uses the column term that the base class
 * resolved in GetSelection, so GetSelection must run before this. The term's boolean cell value
 * feeds both the checked state and the read-only checks.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class CheckBoxColumnMappingDataSource : ColumnMappingDataSource {
        public CheckBoxColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, 
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }
        
        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            // The direct cast requires the term to yield a boolean. A null or non-bool value
            // throws InvalidCastException here, before any view model is built.
            var checkBoxValue = (bool) ColumnTerm.GetValue(args);
            var attrDef = ColumnTerm.Selection.FirstOrDefault();
            
            return new CheckBoxFieldViewModel {
                Label = Localizer.Resolve(ColumnTerm.Title),
                Value = checkBoxValue,
                IsVisible = ColumnTerm.IsVisible(ambit),
                Name = ColumnTerm.Token,
                IsEditable = !Helper.IsAssetReadOnly(args.Asset) 
                   && !Helper.IsAttributeReadOnly(checkBoxValue, args.Asset)
                   && ColumnTerm.GetIsEditable(args),
                FieldType = ColumnTerm.GetDataType(args),
                IsImportant = Helper.IsImportant(asset, ColumnTerm.GetAttribute(args, asset).Definition),
                IsNeverEditable = Column.IsNeverEditable,
                Description = Helper.GetDescriptionText(Column)
            };
        }
    }
}
