/*
 * One entry of the by-member response: a member together with the project roles found for them,
 * already paged.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class MemberProjectRoles
    {
        [JsonProperty(PropertyName = "member")]
        public Member Member { get; set; }

        [JsonProperty(PropertyName = "projectRoles")]
        public IList<ProjectRole> ProjectRoles { get; set; }
    }
}
