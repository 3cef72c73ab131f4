/*
 * Carries what a hover card shows for a Timebox asset: type token, oid, title link, begin and end
 * dates, description, links, attachments and a mention count. Links and Attachments both name the
 * NotesLinksAttachments column, so that one column feeds two separate views. GetIconMarkup turns
 * the type token into icon markup.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Timebox")]
    public class IterationHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public TextFieldViewModel BeginDate { get; set; }

        [Column]
        public TextFieldViewModel EndDate { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        /// <summary>
        /// Derived from MentionsCount: a count of 1 or more gives true, 0 gives false.
        /// </summary>
        public bool IsMentioned => this.MentionsCount > 0;

        public string GetIconMarkup()
        {
            var svc = ServiceLocator.Locator.Resolve<IAssetIconService>();
            return svc.GetAssetIconMarkup(AssetName);
        }
    }
}
