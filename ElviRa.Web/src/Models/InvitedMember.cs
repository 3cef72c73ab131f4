/*
 * Member DTO for an invitation. It can be built from a bare email address and carries the
 * writeable name, nickname, email, scopes, default role and collaborator attributes, plus a
 * read-only username.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {

    [AssetType("Member")]
    public class InvitedMember : Persistence.DTO {

        /// <summary>
        /// Fills the name fields from the address: for "name@domain", DisplayName and Email are the
        /// full string and Nickname is "name". Without an '@', Split returns the whole string, and
        /// a null address throws.
        /// </summary>
        public static InvitedMember FromEmailAddress(string emailAddress) {
            return new InvitedMember {
                DisplayName = emailAddress,
                Nickname = emailAddress.Split('@')[0],
                Email = emailAddress
            };
        }

        [AttributeDefinition("Name", IsWriteable = true)]
        public string DisplayName { get; set; }

        [AttributeDefinition("Nickname", IsWriteable = true)]
        public string Nickname { get; set; }

        [AttributeDefinition("Email", IsWriteable = true)]
        public string Email { get; set; }

        [AttributeDefinition("Scopes", IsWriteable = true)]
        public IEnumerable<string> Projects { get; set; }

        [AttributeDefinition("DefaultRole", IsWriteable = true)]
        public string DefaultRole { get; set; }

        /// <summary>
        /// Unlike the other attributes here, Username is not marked writeable.
        /// </summary>
        [AttributeDefinition("Username")]
        public string Username { get; set; }

        [AttributeDefinition("IsCollaborator", IsWriteable = true)]
        public bool IsCollaborator { get; set; }

        /// <summary>
        /// True only when Username has at least one non-whitespace character; null and blank both
        /// give false.
        /// </summary>
        public bool HasUsername => !string.IsNullOrWhiteSpace(Username);
    }
}
