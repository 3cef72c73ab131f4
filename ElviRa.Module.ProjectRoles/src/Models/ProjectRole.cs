/*
 * A member's effective role in one project, with whether they own it, built per project by the
 * by-member controller.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class ProjectRole
    {
        [JsonProperty(PropertyName = "isOwner")]
        public bool IsOwner { get; set; }

        [JsonProperty(PropertyName = "project")]
        public Project Project { get; set; }

        [JsonProperty(PropertyName = "role")]
        public Role Role { get; set; }
    }
}
