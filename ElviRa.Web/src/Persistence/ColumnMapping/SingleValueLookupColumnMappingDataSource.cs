using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Data source for a column with a single value asset-link
    /// </summary>
    public class SingleValueLookupColumnMappingDataSource : RelationColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public SingleValueLookupColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base (columnManager, columnName, controlManager, localizer, urlResolver)
        {}

        /// <summary>
        /// Gets the data for an asset. Returns a SingleValueLookupViewModel holding an AssetLink.
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
        public override object GetValue(Asset asset)
        {
            // The value and raw text are read separately. The value only picks the Oid, and the
            // raw text is the label shown.
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);
            object value = ColumnTerm.GetValue(arguments);
            string rawValue = ColumnTerm.GetRawText(arguments);
            Oid oid = GetOid(ColumnTerm, value, asset);
            // The cast assumes an attribute column; otherwise column is null and the Definition
            // access throws.
            AttributeColumnTerm column = ColumnTerm as AttributeColumnTerm;
            IAttribute attribute = asset.GetAttribute(column.Definition);
            // When the Oid is the row's own asset, closed and deleted flags come from the asset
            // itself, not from the related asset.
            bool isSelf = oid == asset.Oid;

            //Note: Always use GetRawText for textual value (returned by GetValue). Using GetValue may not rerieve value right.
            //See helper method Assets.GetAttributeValue() in root project for more details.
            return new SingleValueLookupViewModel
                         {
                             Name = ColumnTerm.Token,
                             Label = Localizer.Resolve(Column.Heading),
                             IsVisible = ColumnTerm.IsVisible(ambit),
                             IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(column.Definition, asset),
                             IsRequired = ColumnTerm.IsRequired,
                             DetailsUrlTemplate = UrlResolver.DetailPathTemplate(attribute.Definition.RelatedAssetType),
                             HoverUrlTemplate = UrlResolver.HoverPathTemplate(attribute.Definition.RelatedAssetType),
                             AssetType = attribute.Definition.RelatedAssetType.Token,
                             IsImportant = Helper.IsImportant(asset, attribute.Definition),
                             Value = new AssetLink(oid)
                                                    {
                                                        Value = rawValue,
                                                        IsClosed = isSelf ? Helper.IsAssetClosed(asset) : Helper.IsRelatedAssetClosed(attribute),
                                                        IsDeleted = isSelf ? Helper.IsAssetDeleted(asset) : Helper.IsRelatedAssetDeleted(attribute)
                                                    },
                             ValidValuesFilter = ValidValuesHelper.GetValidValuesFilter2(asset, attribute.Definition),
                             Description = Helper.GetDescriptionText(Column)
                         };
        }
    }
}
