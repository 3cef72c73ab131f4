/*
 * Holds the subject, creator link and creation date shown in a hover for a MessageReceipt. It has
 * no asset type name, icon or mention logic.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("MessageReceipt")]
    public class MessageReceiptHoverViewModel
    {
        [Oid()]
        public string OidToken { get; set; }

        [Column()]
        public TextFieldViewModel Subject { get; set; }

        [Column()]
        public AssetLinkFieldViewModel CreatedBy { get; set; }

        [Column()]
        public TextFieldViewModel CreateDate { get; set; }
    }
}
