/*
 * JSON shape of a member: token, name, email and default role, filled from the member asset's
 * selected fields.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class Member
    {
        [JsonProperty(PropertyName = "oidToken")]
        public string OidToken { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "defaultRole")]
        public Role DefaultRole { get; set; }
    }
}
