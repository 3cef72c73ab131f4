/*
 * Holds the fields of a hover for a Defect asset, together with deleted, closed and workitem state
 * values read from attribute definitions. The state decides whether the asset is a template and
 * also feeds the icon lookup. A feature check tells the view whether visualization is on.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Defect")]
    public class DefectHoverViewModel : IHoverViewModelWithMentions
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

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("IsClosed")]
        public bool IsClosed { get; set; }

        [AttributeDefinition("AssetState")]
        public WorkitemState AssetState { get; set; }

        /// <summary>
        /// IsTemplate and IsDefect are exact opposites, so every state other than Template counts
        /// as a defect, closed or deleted ones included.
        /// </summary>
        public bool IsTemplate { get { return AssetState == WorkitemState.Template; } }

        public bool IsDefect { get { return !IsTemplate; } }

        /// <summary>
        /// The feature is checked on every read instead of being stored.
        /// </summary>
        public bool VisualizationEnabled { get { return VisibilityExtensions.IsFeatureVisible("Visualization"); } }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned { get { return MentionsCount > 0; } }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            // The workitem state is cast to the other state enum, so the two enums must share
            // numeric values for the icon to reflect the state.
            return assetIconService.GetAssetIconMarkup(AssetName, (ElviRa.AssetState)AssetState);
        }
    }
}
