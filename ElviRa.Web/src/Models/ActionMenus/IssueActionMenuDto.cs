/*
 * Carries the issue attributes that the issue actions read. Each property is bound to the named
 * asset attribute, and OidToken is marked as the identifier.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Issue")]
    public class IssueActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        /// <summary>
        /// Scope is bound as an Oid, not as a token string like OidToken.
        /// </summary>
        [AttributeDefinition("Scope")]
        public Oid Scope { get; set; }
    }
}
