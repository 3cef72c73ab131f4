/*
 * Holds the hover fields for KeyResult assets: ID, title, description and the related
 * OkrObjective, each filled from the column of the same name. Icon markup comes from the icon
 * service, keyed by the asset type token.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("KeyResult")]
    public class KeyResultHoverViewModel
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
        public AssetLinkFieldViewModel OkrObjective { get; set; }

        /// <summary>
        /// Passes only AssetName, so the icon follows the asset type and not any field value.
        /// </summary>
        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
