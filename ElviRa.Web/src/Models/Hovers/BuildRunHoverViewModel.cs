/*
 * Holds the fields of a hover for a BuildRun asset, including its build project link, reference,
 * status and date. Each property is tagged with the column or attribute it is filled from. Only
 * the mention flag and the icon lookup compute anything.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("BuildRun")]
    public class BuildRunHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken()]
        public string AssetName { get; set; }

        [Oid()]
        public string OidToken { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column()]
        public AssetLinkFieldViewModel BuildProject { get; set; }

        [Column()]
        public TextFieldViewModel Reference { get; set; }

        [Column()]
        public TextFieldViewModel Status { get; set; }

        [Column()]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// Links and Attachments are tagged with the same NotesLinksAttachments column name, so
        /// both are filled against one column.
        /// </summary>
        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [Column()]
        public TextFieldViewModel Date { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        /// <summary>
        /// True only when the count is above zero, so 0 or a negative count gives false.
        /// </summary>
        public bool IsMentioned { get { return MentionsCount > 0; } }

        public string GetIconMarkup()
        {
            // Resolved on each call, and the markup depends only on AssetName.
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
