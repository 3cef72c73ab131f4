/*
 * Builds a list field view model for one asset from the term that GetSelection resolved. Value and
 * display text come from the column term. When the term is an AttributeColumnTerm, it also sets
 * whether the related asset is closed, the web API URL for valid values, and a hover template for
 * the related asset type. Otherwise these stay false, empty and null.
 */
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class ListColumnMappingDataSource : ColumnMappingDataSource {
        public ListColumnMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager, 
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
            var optionsUrl = string.Empty;
            string hoverUrlTemplate = null;

            if (attributeColumnTerm != null) {
                isInactive = Helper.IsRelatedAssetClosed(asset.GetAttribute(attributeColumnTerm.Definition));
                optionsUrl = UrlResolver.WebApi("ValidValuesForAsset", new { asset.AssetType.Token, asset.Oid.Key, attributeColumnTerm.Definition.Name });
                var relatedAssetType = attributeColumnTerm.Definition.RelatedAssetType;
                // StoryStatus, EpicStatus and related types without a base use their own hover
                // template. Every other related type uses its base type's template, so a type X
                // with base Y gets Y's template.
                if (relatedAssetType.Token == "StoryStatus"
                    || relatedAssetType.Token == "EpicStatus"
                    || relatedAssetType.Base == null)
                {
                    hoverUrlTemplate = UrlResolver.HoverPathTemplate(relatedAssetType);
                }
                else
                {
                    hoverUrlTemplate = UrlResolver.HoverPathTemplate(relatedAssetType.Base);
                }
            }

            return new ListViewModel
            {
                Label = Localizer.Resolve(ColumnTerm.Title),
                DisplayValue = rawText,
                IsEditable = !Helper.IsAssetReadOnly(args.Asset) 
                    && !Helper.IsAttributeReadOnly(value, args.Asset) 
                    && ColumnTerm.GetIsEditable(args),
                Value = value,
                IsRequired = ColumnTerm.IsRequired,
                IsVisible = ColumnTerm.IsVisible(ambit),
                OptionsUrl = optionsUrl,
                Name = ColumnTerm.Token,
                IsInactive = isInactive,
                IsImportant = Helper.IsImportant(asset, attributeColumnTerm?.Definition),
                IsNeverEditable = Column.IsNeverEditable,
                Description = Helper.GetDescriptionText(Column),
                HoverUrlTemplate = hoverUrlTemplate
            };
        }
    }
}
