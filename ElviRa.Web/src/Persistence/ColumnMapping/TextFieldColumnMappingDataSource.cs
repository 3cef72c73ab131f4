/*
 * Turns one item's text column into a text field view model. The field type name is first looked
 * up on the control builder picked for the item's attribute, and otherwise comes from the term's
 * data type. The read-only check uses the attribute definition when there is an attribute, and the
 * raw text when there is none. The isDeferred flag given to the constructor goes to the base class
 * and is copied onto each model built.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Text field whose type name prefers the attribute's control builder over the term's data
    /// type.
    /// </summary>
    public class TextFieldColumnMappingDataSource : ColumnMappingDataSource
    {
        public TextFieldColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, 
            ILocalizer localizer, IUrlResolver urlResolver, bool isDeferred)
            : base(columnManager, columnName, controlManager, localizer, urlResolver, isDeferred) {
        }
        
        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            var value = ColumnTerm.GetRawText(args);
            // fieldType stays null when the term has no attribute, so the data-type fallback below
            // runs.
            string fieldType = null;
            var attribute = ColumnTerm.GetAttribute(args, asset);

            if (attribute != null) {
                var controlBuilderType = ControlManager.GetControlBuilderType(attribute.Definition);
                // The FieldTypeNameAttribute is optional; when it is missing the name is taken
                // from the term's data type below.
                fieldType = controlBuilderType?.GetCustomAttribute<FieldTypeNameAttribute>(true)?.Name;
            }

            // For example, a control builder with no FieldTypeNameAttribute leaves fieldType null
            // here, so the term's data type name is used.
            if (fieldType == null) {
                fieldType = ColumnTerm.GetDataType(args);
            }

            // The label is empty when ShowTitle is false. IsRequired is also true for a
            // TrackingSwitchColumn whose attribute definition is required; the "== true"
            // comparison treats a missing attribute as not required.
            return new TextFieldViewModel {
                Label = ColumnTerm.ShowTitle ? Localizer.Resolve(Column.Heading) : "",
                Value = value,
                IsVisible = ColumnTerm.IsVisible(ambit),
                Name = ColumnTerm.GetToken(args),
                IsEditable = ColumnTerm.GetIsEditable(args) && !Helper.IsAssetReadOnly(asset) && !(attribute != null ? Helper.IsAttributeReadOnly(attribute.Definition, asset) : Helper.IsAttributeReadOnly(value, asset)),
                IsRequired = ColumnTerm.IsRequired || (ColumnTerm as TrackingSwitchColumn != null && attribute?.Definition.IsRequired == true),
                FieldType = fieldType,
                IsImportant = Helper.IsImportant(asset, attribute?.Definition),
                IsNeverEditable = Column.IsNeverEditable,
                Description = Helper.GetDescriptionText(Column),
                IsDeferred = IsDeferred
            };
        }
    }   
}
