/*
 * Member-typed DTO for a conversation participant, binding the deletion, inactivity and
 * collaborator flags plus the name and avatar oid. ConversationViewModel filters on these flags
 * and ParticipantViewModel copies them.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Conversations {
    [AssetType("Member")]
    public class Participant : DTO {
        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Avatar")]
        public string AvatarOid { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("IsCollaborator")]
        public bool IsCollaborator { get; set; }
    }
}
