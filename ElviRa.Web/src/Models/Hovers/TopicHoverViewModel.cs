/*
 * Hover card model for Topic assets, filled through column and attribute mapping. It tracks how
 * many expressions mention the topic and builds its icon markup from the asset type name.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ColumnAttribute = ElviRa.Web.Persistence.ColumnMapping.ColumnAttribute;

namespace ElviRa.Web.Models.Hovers
{
    using Retrieval;
    using ServiceLocator;

    [AssetType("Topic")]
    public class TopicHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken] public string AssetName { get; set; }

        [Oid] public string OidToken { get; set; }

        [Column] public AssetLinkFieldViewModel Title { get; set; }

        [Column] public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// Links and Attachments are both filled from the same NotesLinksAttachments column.
        /// </summary>
        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        /// <summary>
        /// A topic counts as mentioned once any expression mentions it.
        /// </summary>
        public bool IsMentioned => MentionsCount > 0;

        public string GetIconMarkup()
        {
            // The icon service is resolved through the service locator on each call, not injected.
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIconMarkup(AssetName);
        }
    }
}
