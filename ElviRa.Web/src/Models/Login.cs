/*
 * Member DTO reading the username, the IsLoginDisabled flag and the ProfileKey, with its Oid
 * initialised to Oid.Null.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    [AssetType("Member")]
    public class Login : Persistence.DTO {

        [Oid]
        public Oid Oid { get; set; } = Oid.Null;

        [AttributeDefinition("Username")]
        public string Username { get; set; }

        [AttributeDefinition("IsLoginDisabled")]
        public bool IsLoginDisabled { get; set; }

        [AttributeDefinition("ProfileKey")]
        public string ProfileKey { get; set; }
    }
}
