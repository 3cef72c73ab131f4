/*
 * Builds the mascot view model for an asset from its Mascot attribute, adding only a localized
 * label and visibility before the injected URL helper fills in image URLs.
 */
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class MascotColumnMappingDataSource : ColumnMappingDataSource
    {
        private readonly IUrlHelper _urlHelper;

        public MascotColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver, IUrlHelper urlHelper)
            : base(columnManager, columnName, controlManager, localizer, urlResolver) 
        {
            _urlHelper = urlHelper;
        }
        
        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);

            // Unlike the other mappings here, no name, edit flag or description is set on this
            // model.
            return new MascotViewModel(asset.GetAttributeValue("Mascot").ToString())
            {
                Label = Localizer.Resolve(ColumnTerm.Title),
                IsVisible = ColumnTerm.IsVisible(ambit)
            }.WithImageUrlsBuiltBy(_urlHelper);
        }
    }
}
