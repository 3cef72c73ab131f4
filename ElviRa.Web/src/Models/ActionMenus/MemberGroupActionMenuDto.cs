/*
 * Holds three boolean flags read for the MemberLabel asset type. The member group entries use
 * IsDeleted for visibility and IsDeletable for enabling.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus {
    [AssetType("MemberLabel")]
    public class MemberGroupActionMenuDto {
        [AttributeDefinition()]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition()]
        public bool IsDeletable { get; set; }

        [AttributeDefinition()]
        public bool IsDeleted { get; set; }
    }
}
