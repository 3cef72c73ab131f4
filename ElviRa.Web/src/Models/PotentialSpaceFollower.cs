/*
 * Member DTO reading avatar, name and the inactive and collaborator flags. It has the same
 * attributes as FollowableMember but no constructor that copies from a Member.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Member")]
    public class PotentialSpaceFollower : DTO {

        [AttributeDefinition("Avatar")]
        public Oid Avatar { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("IsCollaborator")]
        public bool IsCollaborator { get; set; }
        
    }
}
