/*
 * Holds the hover fields for OkrObjective assets: ID, title, description and owner, each filled
 * from the column of the same name, plus icon markup from the icon service.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("OkrObjective")]
    public class OkrObjectiveHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel ID { get; set; }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column]
        public AssetLinkFieldViewModel Owner { get; set; }

        /// <summary>
        /// Resolves IAssetIconService from the locator on each call and returns its markup for
        /// AssetName.
        /// </summary>
        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
