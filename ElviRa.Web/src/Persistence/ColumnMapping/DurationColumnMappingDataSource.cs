/*
 * Turns a duration attribute of an asset into a DurationViewModel for display and editing.
 * GetValue resolves the attribute through the column term for the cell and copies its value, label
 * and flags onto the model. It also lists every Duration.Unit member with a localized plural name
 * for picking a unit.
 */
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Duration column data source
    /// </summary>
    public class DurationColumnMappingDataSource : ColumnMappingDataSource
    {
        private readonly AssetFormatter _assetFormatter = new AssetFormatter();

        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public DurationColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer,urlResolver)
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
            // The attribute can be null, so every read of it below goes through the
            // null-conditional operator.
            IAttribute attribute = ColumnTerm.GetAttribute(arguments, asset);
            // The label is blanked when the term hides its title. Edit rights need three checks:
            // the term allows editing for this cell, the asset is not read-only, and the attribute
            // value is not read-only for that asset. ValidUnits is a lazy LINQ query, so each
            // unit's display text is resolved only when the list is enumerated, using the key
            // DurationUnits'Plural' with the enum member name appended.
            return new DurationViewModel
            {
                Label = ColumnTerm.ShowTitle ? Localizer.Resolve(Column.Heading) : "",
                Value = (Duration)attribute?.Value,
                IsVisible = ColumnTerm.IsVisible(ambit),
                Name = ColumnTerm.GetToken(arguments),
                IsEditable = ColumnTerm.GetIsEditable(arguments) && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(attribute?.Value, asset),
                IsRequired = ColumnTerm.IsRequired,
                FieldType = "Duration",
                IsImportant = Helper.IsImportant(asset, attribute?.Definition),
                Description = Helper.GetDescriptionText(Column),
                ValidUnits = typeof(Duration.Unit).GetEnumValues().Cast<Duration.Unit>()
                            .Select(u => new DurationUnitViewModel
                                    {
                                        Value = u.ToString(),
                                        DisplayValue = Localizer.Resolve("DurationUnits'Plural'" + u)
                                    })
            };
        }
    }
}
