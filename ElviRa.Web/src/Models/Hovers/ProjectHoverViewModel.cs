/*
 * Carries hover card data for a Scope asset: title link, begin and end dates, project path,
 * description, links, attachments, mention count and planning level. Links and Attachments share
 * the NotesLinksAttachments column. GetIconMarkup resolves the icon service through the static
 * locator on every call and hands it AssetName, so the type token must already be filled in.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Scope")]
    public class ProjectHoverViewModel : IHoverViewModelWithMentions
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
        public ProjectPathViewModel ProjectPath { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned => this.MentionsCount > 0;

        /// <summary>
        /// Shown as a colored list, unlike the plain text fields above.
        /// </summary>
        [Column]
        public ColoredListViewModel PlanningLevel { get; set; }

        public string GetIconMarkup()
        {
            var svc = ServiceLocator.Locator.Resolve<IAssetIconService>();
            return svc.GetAssetIconMarkup(AssetName);
        }
    }
}
