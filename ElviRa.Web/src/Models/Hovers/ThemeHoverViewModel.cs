/*
 * Provides hover card data for a theme: ID and title links, description, links and attachments
 * from the shared NotesLinksAttachments column, and a count of mentioning expressions. IsMentioned
 * turns that count into a yes or no, and GetIconMarkup gets markup for AssetName from the icon
 * service resolved through the static locator.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Theme)]
    public class ThemeHoverViewModel : IHoverViewModelWithMentions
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
        /// Evaluated on every read from the Visualization feature flag, not captured when the model
        /// is filled.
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
