/*
 * Builds the avatar view model for an asset from its Avatar attribute, with label, visibility,
 * token and description taken from the column term, and image URLs added by the injected URL
 * helper.
 */
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class AvatarColumnMappingDataSource : ColumnMappingDataSource
    {
        private readonly IUrlHelper _urlHelper;

        public AvatarColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver, IUrlHelper urlHelper)
            : base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
            _urlHelper = urlHelper;
        }
        
        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);

            // Editing is allowed only when the term reports the cell editable and the asset itself
            // is not read-only.
            return new AvatarViewModel(asset.GetAttributeValue("Avatar").ToString(),
                                       ColumnTerm.GetIsEditable(arguments) && !Helper.IsAssetReadOnly(asset))
            {
                Name = ColumnTerm.GetToken(arguments),
                Label = Localizer.Resolve(ColumnTerm.Title),
                IsVisible = ColumnTerm.IsVisible(ambit),
                Description = Helper.GetDescriptionText(Column)
            }.WithImageUrlsBuiltBy(_urlHelper);
        }
    }
}
