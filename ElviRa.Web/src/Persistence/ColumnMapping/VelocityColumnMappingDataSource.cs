/*
 * Builds a VelocityViewModel that pairs two editable fields for one asset: a text field holding
 * the formatted value attribute and a duration field for the period attribute. GetValue needs the
 * column term to be a VelocityColumn and returns null otherwise. The text field's type comes from
 * the control builder registered for the attribute when that builder carries a
 * FieldTypeNameAttribute, and from the term's own data type otherwise.
 */
using System;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class VelocityColumnMappingDataSource : ColumnMappingDataSource
    {
        /// <summary>
        /// Formatter that renders the velocity value attribute as text; one instance serves every
        /// GetValue call on this data source.
        /// </summary>
        private readonly AssetFormatter _assetFormatter = new AssetFormatter();

        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public VelocityColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer, urlResolver)
        { }

        /// <summary>
        /// Get data for a particular asset
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);
            VelocityColumn term = ColumnTerm as VelocityColumn;
            // Any other term type yields null rather than a model, so the caller receives null for
            // this cell.
            if(term == null)
                return null;

            string dataType = null;
            IAttribute attribute = ColumnTerm.GetAttribute(arguments, asset);
            if(attribute != null)
            {
                // The control type's FieldTypeNameAttribute, searched with inherit set to true,
                // names the field type; a null control type or a missing attribute leaves dataType
                // null.
                Type controlType = ControlManager.GetControlBuilderType(attribute.Definition);
                dataType = controlType?.GetCustomAttribute<FieldTypeNameAttribute>(true)?.Name;
            }

            // This fallback applies when no attribute was found or its control builder supplied no
            // name.
            if(dataType == null)
                dataType = ColumnTerm.GetDataType(arguments);
            
            // The value is formatted from the cell arguments' asset using the term's
            // ValueAttribute.
            string value = _assetFormatter.FormatString(arguments.Asset, term.ValueAttribute);
            TextFieldViewModel field =  new TextFieldViewModel
                                            {
                                                Label = Localizer.Resolve(Column.Heading),
                                                Value = value,
                                                IsVisible = ColumnTerm.IsVisible(ambit),
                                                Name = ColumnTerm.GetToken(arguments),
                                                IsEditable = ColumnTerm.GetIsEditable(arguments) && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(value, asset),
                                                IsRequired = ColumnTerm.IsRequired,
                                                FieldType = dataType
                                            };

            // A missing period value defaults to new Duration(). Both fields share the column
            // heading as label and the same term and asset edit checks, each passing its own value
            // to IsAttributeReadOnly; the duration field is named by the period attribute's token.
            var duration = asset.GetAttributeValueOrDefault(term.PeriodAttribute, new Duration());
            DurationViewModel durationField = new DurationViewModel
                                                  {
                                                      Label = Localizer.Resolve(Column.Heading),
                                                      Value = duration,
                                                      IsVisible = ColumnTerm.IsVisible(ambit),
                                                      IsEditable = ColumnTerm.GetIsEditable(arguments) && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(duration, asset),
                                                      Name = term.PeriodAttribute.Token,
                                                      FieldType = "Duration",
                                                      ValidUnits = typeof(Duration.Unit).GetEnumValues().Cast<Duration.Unit>()
                                                                    .Select(u => new DurationUnitViewModel
                                                                    {
                                                                        Value = u.ToString(),
                                                                        DisplayValue = Localizer.Resolve("DurationUnits'Plural'" + u)
                                                                    })
                                                  };

            // Only the outer model carries the description; the two inner fields hold label, value
            // and edit state.
            return new VelocityViewModel { Label = Localizer.Resolve(Column.Heading), ValueField = field, PeriodField = durationField, Description= Helper.GetDescriptionText(Column)};
        }
    }
}
