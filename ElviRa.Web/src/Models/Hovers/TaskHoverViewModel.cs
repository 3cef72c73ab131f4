/*
 * Holds hover card data for a task: ID and title links, description, links and attachments,
 * deleted and closed flags, and a mention count. Links and Attachments share the
 * NotesLinksAttachments column. IsMentioned is derived from MentionsCount rather than stored, and
 * GetIconMarkup hands AssetName to the icon service from the static locator, without the task's
 * state.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Task)]
    public class TaskHoverViewModel : IHoverViewModelWithMentions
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

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        /// <summary>
        /// Read straight from the IsDeleted and IsClosed attributes; nothing in this model combines
        /// them.
        /// </summary>
        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("IsClosed")]
        public bool IsClosed { get; set; }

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
