/*
 * Supplies the hover card for a team: title link, description, links, attachments and mention
 * count, with no ID field. Links and Attachments both draw on the NotesLinksAttachments column.
 * IsMentioned is true only when MentionsCount is above zero, and GetIconMarkup returns the icon
 * service's markup for the AssetName type token.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Team)]
    public class TeamHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned => this.MentionsCount > 0;

        public string GetIconMarkup()
        {
            var svc = ServiceLocator.Locator.Resolve<IAssetIconService>();
            return svc.GetAssetIconMarkup(AssetName);
        }
    }
}
