/*
 * Holds the hover fields for Attachment assets: the asset type token, the oid token, a linked
 * title exposed as Name, and a rich-text description.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Attachment")]
    public class AttachmentHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        /// <summary>
        /// The attribute argument picks the Title column, so the property name Name does not affect
        /// which column is read.
        /// </summary>
        [Column("Title")]
        public AssetLinkFieldViewModel Name { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

    }
}
