/*
 * By-project counterpart of MemberProjectRoles: a project together with the roles its members hold
 * in it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class ProjectMemberRoles
    {
        [JsonProperty(PropertyName = "project")]
        public Project Project { get; set; }

        [JsonProperty(PropertyName = "memberRoles")]
        public IList<MemberRole> MemberRoles { get; set; }
    }
}
