/*
 * Holds the hover fields for StrategicTheme assets under the mentions-aware hover interface.
 * Columns fill the links, attachments, ID, title, project, level and description. An attribute
 * query counts the expressions that mention the theme, IsMentioned derives from that count, and
 * icon markup comes from the icon service by asset type token.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("StrategicTheme")]
    public class StrategicThemeHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }
        
        [Oid]
        public string OidToken { get; set; }

        /// <summary>
        /// Links and Attachments share the NotesLinksAttachments column and differ only in their
        /// view model type.
        /// </summary>
        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [Column]
        public AssetLinkFieldViewModel ID { get; set; }

        [Column] 
        public AssetLinkFieldViewModel Title { get; set; }

        [Column] 
        public AssetLinkFieldViewModel Project { get; set; }

        [Column]
        public TextFieldViewModel Level { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// IsMentioned below reads this count, and a value of 0 means no expression mentions the
        /// theme.
        /// </summary>
        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        public bool IsMentioned
        {
            get
            {
                return MentionsCount > 0;
            }
        }

        /// <summary>
        /// Resolves the icon service anew on each call, and the result depends only on AssetName.
        /// </summary>
        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
