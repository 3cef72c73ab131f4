/*
 * JSON shape of a project: its token and its Name field as a string.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class Project
    {
        [JsonProperty(PropertyName = "oidToken")]
        public string OidToken { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
