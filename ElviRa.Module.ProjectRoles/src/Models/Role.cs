/*
 * JSON shape of a role: its token and a name filled from a localized lookup.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class Role
    {
        [JsonProperty(PropertyName = "oidToken")]
        public string OidToken { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
