/*
 * Member DTO carrying avatar, name and inactive and collaborator flags. It is either loaded from
 * the Member attributes named on its properties or copied from an already loaded Member.
 */
using System.Web;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    [AssetType("Member")]
    public class FollowableMember : Persistence.DTO {

        public FollowableMember() {}

        /// <summary>
        /// Copies OidToken and AssetType plus the four display fields from the Member. Name takes
        /// the member's DisplayName, which Member maps from the same Name attribute.
        /// </summary>
        public FollowableMember(Member member) {
            OidToken = member.OidToken;
            AssetType = member.AssetType;
            Avatar = member.Avatar;
            Name = member.DisplayName;
            IsInactive = member.IsInactive;
            IsCollaborator = member.IsCollaborator;
        }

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
