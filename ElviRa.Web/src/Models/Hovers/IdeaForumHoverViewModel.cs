/*
 * Holds the title, URL folder, welcome message and owner shown in a hover for an IdeaForum asset,
 * with icon markup looked up by AssetName. It carries no OID and no mention count.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.DomainServices;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("IdeaForum")]
    public class IdeaForumHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Title { get; set; }

        /// <summary>
        /// Filled from the Folder column, although the property is named UrlFolder.
        /// </summary>
        [Column("Folder")]
        public TextFieldViewModel UrlFolder { get; set; }

        [Column()]
        public TextFieldViewModel WelcomeMessage { get; set; }

        [Column("IdeaForumOwner")]
        public AssetLinkFieldViewModel Owner { get; set; }

        public string GetIconMarkup()
        {
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIconMarkup(AssetName);
        }
    }
}
