/*
 * Member DTO whose profile attributes are all marked writeable, so a save can write them back.
 * These are name, nickname, email, username, phone, avatar, password and default role.
 */
using System.Web;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Member")]
    public class LandingPageMember : DTO
    {
        /// <summary>
        /// The Oid has no initial value here, unlike Member and Login, which start it at Oid.Null.
        /// </summary>
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name", IsWriteable = true)]
        public string DisplayName { get; set; }

        [AttributeDefinition("Nickname", IsWriteable = true)]
        public string Nickname { get; set; }

        [AttributeDefinition("Email", IsWriteable = true)]
        public string Email { get; set; }

        [AttributeDefinition("Username", IsWriteable = true)]
        public string Username { get; set; }

        [AttributeDefinition("Phone", IsWriteable = true)]
        public string Phone { get; set; }

        [AttributeDefinition("Avatar", IsWriteable = true)]
        public Oid Avatar { get; set; }

        /// <summary>
        /// Password is mapped and writeable like the other fields; this DTO applies no checks or
        /// transformation to it.
        /// </summary>
        [AttributeDefinition("Password", IsWriteable = true)]
        public string Password { get; set; }

        [AttributeDefinition("DefaultRole", IsWriteable = true)]
        public string DefaultRole { get; set; }
    }
}
