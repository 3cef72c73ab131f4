/*
 * Holds the name and description shown in a hover for the MemberLabel asset type. The name is
 * filled from the Title column, and there is no icon or mention logic here.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("MemberLabel")]
    public class MemberGroupHoverViewModel
    {
        [AssetTypeToken()]
        public string AssetName { get; set; }

        [Oid()]
        public string OidToken { get; set; }

        [Column("Title")]
        public AssetLinkFieldViewModel Name { get; set; }

        [Column()]
        public RichTextFieldViewModel Description { get; set; }
    }
}
