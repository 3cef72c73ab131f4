/*
 * Body of a successful by-member response, where Total is set to the number of entries in Assets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class ProjectRolesByMemberGetOKResponseContent
    {
        [JsonProperty(PropertyName = "total")]
        public long Total { get; set; }

        [JsonProperty(PropertyName = "assets")]
        public IList<MemberProjectRoles> Assets { get; set; }
    }
}
