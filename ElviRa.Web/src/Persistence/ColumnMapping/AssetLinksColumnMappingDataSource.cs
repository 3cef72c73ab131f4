using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Data source for a column with a many-valued asset-link
    /// </summary>
    public class AssetLinksColumnMappingDataSource : ColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public AssetLinksColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer, urlResolver)
        {}

        /// <summary>
        /// Gets the data for an asset. Returns an AssetLinksViewModel holding the related assets that are not deleted.
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
        public override object GetValue(Asset asset)
        {
            // The ambit is what ColumnTerm.IsVisible checks, so visibility follows the asset's own
            // context.
            AssetAmbit ambit = new AssetAmbit(asset);
            // The cast assumes an attribute column; any other term type leaves column null and the
            // next line throws.
            AttributeColumnTerm column = ColumnTerm as AttributeColumnTerm;
            IAttribute attribute = asset.GetAttribute(column.Definition);

            AssetLinksViewModel model = new AssetLinksViewModel
            {
                Name = column.Token,
                Label = Localizer.Resolve(ColumnTerm.Title),
                IsVisible = ColumnTerm.IsVisible(ambit),
                IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(column.Definition, asset),
                IsRequired = ColumnTerm.IsRequired,
                DetailsUrlTemplate = UrlResolver.DetailPathTemplate(attribute.Definition.RelatedAssetType),
                HoverUrlTemplate = UrlResolver.HoverPathTemplate(attribute.Definition.RelatedAssetType),
                AssetType = attribute.Definition.RelatedAssetType.Token,
                IsImportant = Helper.IsImportant(asset, attribute.Definition),
                ValidValuesFilter = ValidValuesHelper.GetValidValuesFilter2(asset, attribute.Definition),
                Description = Helper.GetDescriptionText(Column)
            };

            // A null list means no related values were built, and Values is then left at its
            // default.
            AssetList assetList = Helper.BuildRelatedValuesList(((AttributeColumnTerm)ColumnTerm).Definition, asset);
            if (assetList != null)
            {
                // Deleted related assets are dropped, while closed ones stay and are only flagged.
                // The query is deferred, so it runs when Values is enumerated.
                model.Values = assetList.Where(a => !Helper.IsDeleted(a)).Select(a => new AssetLink(a)
                {
                    Value = a.GetAttributeValue(a.AssetType.NameAttribute).ToString(), IsClosed = Helper.IsClosed(a)
                });
            }

            return model;
        }
    }
}
