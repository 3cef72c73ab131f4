/*
 * Carries hover card data for a story, plus state the view can use: closed and deleted flags,
 * template detection and the blocking issues indicator. AssetState is write-only from outside and
 * feeds IsTemplate and IsStory, which are exact opposites. GetIconMarkup passes the state as well
 * as the type token to the icon service.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType(Constants.AssetType.Story)]
    public class StoryHoverViewModel : IHoverViewModelWithMentions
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

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned => this.MentionsCount > 0;
        
        [AttributeDefinition("IsClosed")]
        public bool IsClosed { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// The getter is private, so outside code sees the state only through IsTemplate, IsStory
        /// and the icon call.
        /// </summary>
        [AttributeDefinition("AssetState")]
        public WorkitemState AssetState { private get; set; }

        public bool IsTemplate => this.AssetState == WorkitemState.Template;

        /// <summary>
        /// Every non-template state counts as a story here, including closed or deleted ones.
        /// </summary>
        public bool IsStory => !this.IsTemplate;

        public bool VisualizationEnabled => VisibilityExtensions.IsFeatureVisible("Visualization");

        [Column ("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        public string GetIconMarkup()
        {
            var svc = ServiceLocator.Locator.Resolve<IAssetIconService>();
            return svc.GetAssetIconMarkup(AssetName, (ElviRa.AssetState)this.AssetState);
        }
    }
}
