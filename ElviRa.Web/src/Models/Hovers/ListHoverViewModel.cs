/*
 * Holds the hover fields for a list value: title and description columns plus a raw ColorName
 * attribute. Unlike its siblings, the class has no AssetType attribute.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    public class ListHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("ColorName")]
        public string ColorName { get; set; }

        [Column]
        public TextFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }
    }
}
