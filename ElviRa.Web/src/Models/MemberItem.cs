/*
 * A retrieval mapping for the "Member" asset type: its oid token and Name attribute.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    [AssetType("Member")]
    public class MemberItem {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
