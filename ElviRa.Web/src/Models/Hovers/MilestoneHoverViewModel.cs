/*
 * Holds the hover fields for Milestone assets, which implement the mentions-aware hover interface.
 * Columns fill the ID, title, description, category, links, attachments and date. An attribute
 * query supplies the mention count, and IsMentioned derives from it. Fixed properties mark the
 * icon as an SVG with the id milestone, alongside the icon markup the service builds.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Milestone")]
    public class MilestoneHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken]
        public string AssetName { get; set; }
        
        [Oid]
        public string OidToken { get; set; }
        
        [Column]
        public AssetLinkFieldViewModel ID { get; set; }

        /// <summary>
        /// This is a constant, and SvgId below names the icon it refers to.
        /// </summary>
        public bool IsSvgIcon
        {
            get { return true; }
        }

        public string SvgId
        {
            get { return "milestone"; }
        }

        [Column]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// The Type column is read into a colored list view model and exposed as Category.
        /// </summary>
        [Column("Type")]
        public ColoredListViewModel Category { get; set; }

        /// <summary>
        /// Links and Attachments both read the NotesLinksAttachments column, each into its own view
        /// model type.
        /// </summary>
        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [Column]
        public TextFieldViewModel MilestoneDate { get; set; }

        /// <summary>
        /// Counts the expressions that mention this milestone.
        /// </summary>
        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        /// <summary>
        /// A count of 0 gives false, and any positive count gives true.
        /// </summary>
        public bool IsMentioned
        {
            get
            {
                return MentionsCount > 0;
            }
        }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
