/*
 * Body of a by-project response: a total plus the list of projects with their member roles.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class ProjectRolesByProjectGetOKResponseContent
    {
        [JsonProperty(PropertyName = "total")]
        public long Total { get; set; }

        [JsonProperty(PropertyName = "assets")]
        public IList<ProjectMemberRoles> Assets { get; set; }
    }
}
