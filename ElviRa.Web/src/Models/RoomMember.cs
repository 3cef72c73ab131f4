/*
 * Member DTO reading nickname, avatar and the inactive, closed and deleted flags. No attribute is
 * marked writeable, so it is only read.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    
    [AssetType("Member")]
    public class RoomMember : DTO {

        [AttributeDefinition("Nickname")]
        public string Nickname { get; set; }

        [AttributeDefinition("Avatar")]
        public Oid Avatar { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("IsClosed")]
        public bool IsClosed { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }
    }
}
