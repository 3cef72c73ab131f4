/*
 * Supplies the hover card for a request asset: ID and title links, a description, links and
 * attachments from the shared NotesLinksAttachments column, and a count of mentioning expressions.
 * IsMentioned turns that count into a flag, true only above zero.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Request)]
    public class RequestHoverViewModel : IHoverViewModelWithMentions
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
        /// Not stored on the model: the Visualization feature flag is checked each time this
        /// property is read, so its value follows the flag at render time.
        /// </summary>
        public bool VisualizationEnabled => VisibilityExtensions.IsFeatureVisible("Visualization");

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
