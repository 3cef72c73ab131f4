/*
 * Maps a Member asset through Retrieval attribute definitions. Convenience properties are derived
 * from the loaded values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models
{
    [AssetType("Member")]
    public class ForumAdminMember
    {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name")]
        public string DisplayName { get; set; }

        [AttributeDefinition("Email")]
        public string Email { get; set; }

        [AttributeDefinition("IsInactive")] 
        public bool IsInactive { get; set; }

        /// <summary>
        /// Simply the inverse of the mapped IsInactive flag.
        /// </summary>
        public bool Active
        {
            get { return !IsInactive; }
        }
        
        [AttributeDefinition("IdeasUserCache.IdeasRole")]
        public IEnumerable<string> IdeasRoles { get; set; }

        public string IdeasUserRole
        {
            // Takes the first role when a member has several. Yields null when the sequence is
            // empty.
            get { return IdeasRoles.FirstOrDefault(); }
        }

        [AttributeDefinition("IdeasUserCache.IdeasUserID")]
        public IEnumerable IdeasUserIDs { get; set; }

        public bool IsLinked
        {
            // Linked means at least one Ideas user ID was returned for the member.
            get { return !IdeasUserIDs.IsEmpty(); }
        }

    }

}
