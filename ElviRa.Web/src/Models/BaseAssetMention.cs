/*
 * Maps a base asset's number, state and epic category color onto a mention, and derives a friendly
 * type name and icon markup from them each time they are read. The icon service is resolved from
 * the service locator at read time, not held by the object.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    [AssetType("BaseAsset")]
    public class BaseAssetMention : Mention
    {
        [AttributeDefinition("Workitem.Number")]
        public string Number { get; set; }

        [AttributeDefinition("AssetState")]
        public byte AssetState { get; set; }

        public string AssetTypeFriendlyName =>
            AssetNamingService.GetDomainAssetName(AssetType.ToAssetType(), (AssetState) this.AssetState);


        [AttributeDefinition("Epic.Category.ColorName")]
        public string ColorName { get; set; }

        public string AssetIconMarkup
        {
            get
            {
                var assetIconService = ServiceLocator.Locator.Resolve<IAssetIconService>();

                // Passes AssetTypeFriendlyName, so each read of this property also recomputes that
                // name.
                return assetIconService.GetAssetIconMarkup(
                    this.AssetType,
                    (AssetState) this.AssetState,
                    this.ColorName,
                    this.AssetTypeFriendlyName
                );
            }
        }
    }
}
