/*
 * Holds the name, email, creation date and last activity shown in a hover for an IdeaUser asset,
 * with email and activity read from idea-user columns. It has no OID or mention count, and its
 * icon markup comes from the asset icon service keyed by AssetName.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.DomainServices;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("IdeaUser")]
    public class IdeaUserHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Column()]
        public AssetLinkFieldViewModel FullName { get; set; }

        [Column("IdeaUserEmail")]
        public TextFieldViewModel Email { get; set; }

        [Column()]
        public TextFieldViewModel CreateDate { get; set; }

        [Column("IdeaUserLastActivity")]
        public TextFieldViewModel LastActivity { get; set; }

        public string GetIconMarkup()
        {
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIconMarkup(AssetName);
        }
    }
}
