/*
 * Maps a record linking an Oid to an Ideas user ID, role and member token, with Active as the
 * negation of IsInactive.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    public class IdeasUserCache {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("IdeasUserID")]
        public long? IdeasUserID { get; set; }

        [AttributeDefinition("IdeasRole")]
        public string IdeasUserRole { get; set; }

        [AttributeDefinition("Member")]
        public string MemberOid { get; set; }

        /// <summary>
        /// Read through the Member relation, so the flag is the linked member's state, not the
        /// record's own.
        /// </summary>
        [AttributeDefinition("Member.IsInactive")]
        public bool IsInactive { get; set; }

        public bool Active => !IsInactive;
    }
}
