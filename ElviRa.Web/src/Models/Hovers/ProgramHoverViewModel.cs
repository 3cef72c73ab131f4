/*
 * Holds the title and description shown in a hover for the ScopeLabel asset type. Icon markup is
 * looked up by AssetName through the asset icon service, which is resolved on each call.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("ScopeLabel")]
    public class ProgramHoverViewModel
    {
        [AssetTypeToken()]
        public string AssetName { get; set; }

        [Oid()]
        public string OidToken { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column()]
        public RichTextFieldViewModel Description { get; set; }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
