/*
 * Member DTO that reads only the IsCollaborator flag, which is not marked writeable.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {

    [AssetType("Member")]
    public class InvitingMember : Persistence.DTO {

        [AttributeDefinition("IsCollaborator")]
        public bool IsCollaborator { get; set; }

    }
}
