/*
 * Holds the ID, title and asset type name shown in a hover for an Environment asset. Unlike most
 * of these hovers, it has no mention count, links or attachments, and its icon comes from the
 * asset icon service keyed by AssetName.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Environment")]
    public class EnvironmentHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column()]
        public AssetLinkFieldViewModel ID { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Title { get; set; }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
