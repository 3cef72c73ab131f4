/*
 * Holds the fields of a hover for an Epic asset, including category, epic path, planned dates,
 * project path and blocking-issues indicator, each tagged with the column or attribute it is
 * filled from. The icon depends on AssetName, the workitem state and the category color, so all
 * three must be filled before the icon is requested.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Epic")]
    public class EpicHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [Column]
        public AssetLinkFieldViewModel ID { get; set; }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            // Category is dereferenced here, so a null Category throws. The state is cast to the
            // other state enum and relies on matching numeric values.
            return assetIconService.GetAssetIconMarkup(AssetName, (ElviRa.AssetState)AssetState, Category.ColorName);
        }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        /// <summary>
        /// Filled from the column named Type, not one named Category.
        /// </summary>
        [Column("Type")]
        public ColoredListViewModel Category { get; set; }

        [Column]
        public EpicPathViewModel EpicPath { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column]
        public RichTextFieldViewModel PlannedStart { get; set; }

        [Column]
        public RichTextFieldViewModel PlannedEnd { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        [Column("EpicProjectPath")]
        public ProjectPathViewModel EpicProjectPath { get; set; }

        public bool VisualizationEnabled { get { return VisibilityExtensions.IsFeatureVisible("Visualization"); } }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned { get { return MentionsCount > 0; } }

        [AttributeDefinition("AssetState")]
        public WorkitemState AssetState { get; set; }

        /// <summary>
        /// True only for the Template state, and unlike the defect hover there is no opposite flag.
        /// </summary>
        public bool IsTemplate { get { return AssetState == WorkitemState.Template; } }
    }
}
