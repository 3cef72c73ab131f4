/*
 * Builds a colored list view model for one asset from the term that GetSelection resolved. Value
 * and display text always come from the column term. Four extra values are filled only when the
 * term is an AttributeColumnTerm: whether the related asset is closed, its color name, a
 * valid-values URL and a hover template. For other terms they keep the defaults set below, false,
 * empty or null, so the client receives a plain list without options or colors.
 */
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class ColoredListColumnMappingDataSource : ColumnMappingDataSource {
        public ColoredListColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, 
            ILocalizer localizer, IUrlResolver urlResolver)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) {
        }

        public override object GetValue(Asset asset) {
            var ambit = new AssetAmbit(asset);
            var args = new CellArguments(asset);
            var value = ColumnTerm.GetValue(args).ToString();
            var rawText = ColumnTerm.GetRawText(args);

            var attributeColumnTerm = ColumnTerm as AttributeColumnTerm;
            var isInactive = false;
            var colorName = string.Empty;
            var optionsUrl = string.Empty;

            if (attributeColumnTerm != null) {
                isInactive = Helper.IsRelatedAssetClosed(asset.GetAttribute(attributeColumnTerm.Definition));
                // The color is read on the same asset through a dotted path built from the
                // definition name. For example, a definition named "Status" reads
                // "Status.ColorName". ToString on a null value would throw here.
                colorName = asset.GetAttributeValue(attributeColumnTerm.Definition.Name + ".ColorName").ToString();
                // Passes the asset type token, the asset key and the attribute name to the
                // ValidValuesForAsset web API URL, so options are fetched per asset rather than
                // per type.
                optionsUrl = UrlResolver.WebApi("ValidValuesForAsset", new { asset.AssetType.Token, asset.Oid.Key, attributeColumnTerm.Definition.Name });
            }
            // HoverUrlTemplate stays null when the term is not attribute-backed, matching the
            // defaults left by the block above.
            return new ColoredListViewModel {
                Label = Localizer.Resolve(ColumnTerm.Title),
                DisplayValue = rawText,
                IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(value, asset),
                Value = value,
                IsRequired = ColumnTerm.IsRequired,
                IsImportant = Helper.IsImportant(asset, attributeColumnTerm?.Definition),
                IsVisible = ColumnTerm.IsVisible(ambit),
                OptionsUrl = optionsUrl,
                Name = ColumnTerm.Token,
                IsInactive = isInactive,
                ColorName = colorName,
                IsNeverEditable = Column.IsNeverEditable,
                Description = Helper.GetDescriptionText(Column),
                HoverUrlTemplate = attributeColumnTerm != null ? UrlResolver.HoverPathTemplate(attributeColumnTerm.Definition.RelatedAssetType.Base) : null
            };
        }
    }
}
