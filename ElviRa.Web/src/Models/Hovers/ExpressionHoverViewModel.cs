/*
 * Holds the hover fields for Expression assets: the author as a link and the content as rich text,
 * plus icon markup looked up by asset type token.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Expression")]
    public class ExpressionHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel Author { get; set; }

        [Column]
        public RichTextFieldViewModel Content { get; set; }

        /// <summary>
        /// Resolves the icon service from the locator on every call, and the markup depends only on
        /// AssetName.
        /// </summary>
        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
