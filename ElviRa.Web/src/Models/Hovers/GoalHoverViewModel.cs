/*
 * Holds the ID, title, description, links and attachments shown in a hover for a Goal asset, each
 * tagged with the column or attribute it is filled from. Alongside the data, it exposes a
 * visualization feature check, a mention flag derived from the mention count, and icon markup from
 * the asset icon service.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Goal")]
    public class GoalHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column()]
        public AssetLinkFieldViewModel ID { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column()]
        public RichTextFieldViewModel Description { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        /// <summary>
        /// Runs the feature check on every read instead of storing a value.
        /// </summary>
        public bool VisualizationEnabled { get { return VisibilityExtensions.IsFeatureVisible("Visualization"); } }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        /// <summary>
        /// Zero mentions give false, and any positive count gives true.
        /// </summary>
        public bool IsMentioned { get { return MentionsCount > 0; } }
    
        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
