/*
 * Main Member DTO holding identity, contact and profile fields, follow lists, status flags and
 * creation date. Only the name, nickname, email and default-role name are marked writeable; Active
 * is derived from IsInactive rather than mapped.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    
    [AssetType("Member")]
    public class Member : Persistence.DTO {

        /// <summary>
        /// Starting at Oid.Null means the Oid is never null before one is assigned.
        /// </summary>
        public Member() {
            Oid = Oid.Null;
        }

        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name", IsWriteable = true)]
        public string DisplayName { get; set; }

        [AttributeDefinition("Nickname", IsWriteable = true)]
        public string Nickname { get; set; }

        [AttributeDefinition("Email", IsWriteable = true)]
        public string Email { get; set; }

        [AttributeDefinition("Phone")]
        public string Phone { get; set; }

        [AttributeDefinition("Avatar")]
        public Oid Avatar { get; set; }

        /// <summary>
        /// Following and Followers are sequences of string tokens from multi-valued attributes, and
        /// neither is writeable through this DTO.
        /// </summary>
        [AttributeDefinition("Following")]
        public IEnumerable<string> Following { get; set; }

        [AttributeDefinition("Followers")]
        public IEnumerable<string> Followers { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        /// <summary>
        /// Computed, not retrieved: true whenever IsInactive is false.
        /// </summary>
        public bool Active => !IsInactive;

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Reaches through the DefaultRole relation to its Name and is still marked writeable.
        /// </summary>
        [AttributeDefinition("DefaultRole.Name", IsWriteable = true)]
        public string DefaultRoleName { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        [AttributeDefinition("IsCollaborator")]
        public bool IsCollaborator { get; set; }

        [AttributeDefinition("CreateDateUTC")]
        public DateTime CreateDateUTC { get; set; }

        [AttributeDefinition("ConversationsHidden")]
        public bool ConversationsHidden { get; set; }
	}
}
