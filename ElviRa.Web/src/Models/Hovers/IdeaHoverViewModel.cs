/*
 * Holds the summary, detail and comment count shown in a hover for an Idea, each read from an
 * idea-specific column. It also builds a link to the comments gadget from the OID.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.DomainServices;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Idea")]
    public class IdeaHoverViewModel : SmartViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }
        
        public string CommentsUrl
        {
            // With OidToken "Idea:1042" the context becomes "{AssetContext:Idea:1042}", while a
            // null OidToken concatenates as empty and gives "{AssetContext:}".
            get { return Resolver.GadgetPath(new { gadget = "IdeaComments", context = "{AssetContext:" + OidToken + "}" }); }
        }

        [Column("IdeaSummary")]
        public AssetLinkFieldViewModel Title { get; set; }

        [Column("IdeaDetail")]
        public RichTextFieldViewModel Description { get; set; }

        [Column("IdeaComments")]
        public TextFieldViewModel CommentCount { get; set; }

        public string GetIconMarkup()
        {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName);
        }
    }
}
