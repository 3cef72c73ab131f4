/*
 * A member's role in a project along with an owner flag, used as the element of
 * ProjectMemberRoles.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class MemberRole
    {
        [JsonProperty(PropertyName = "isOwner")]
        public bool IsOwner { get; set; }

        [JsonProperty(PropertyName = "member")]
        public Member Member { get; set; }

        [JsonProperty(PropertyName = "role")]
        public Role Role { get; set; }
    }
}
