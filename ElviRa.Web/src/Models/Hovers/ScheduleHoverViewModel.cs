/*
 * Provides the hover card for a schedule: title link, description, iteration length and gap,
 * project count, links, attachments and mention count. Three properties are named differently from
 * their columns, which use Timebox and Scope, so the Column attribute text, not the property name,
 * names the column.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Schedule)]
    public class ScheduleHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column("TimeboxLength")]
        public TextFieldViewModel IterationLength { get; set; }

        [Column("TimeboxGap")]
        public TextFieldViewModel IterationGap { get; set; }

        [Column("ScopeCount")]
        public TextFieldViewModel ProjectCount { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned => this.MentionsCount > 0;

        public string GetIconMarkup()
        {
            // Resolved through the static locator on each call, so the locator must be configured
            // before icons are requested.
            var svc = ServiceLocator.Locator.Resolve<IAssetIconService>();
            return svc.GetAssetIconMarkup(AssetName);
        }
    }
}
