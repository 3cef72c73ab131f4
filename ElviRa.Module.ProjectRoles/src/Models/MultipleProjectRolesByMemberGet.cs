/*
 * Holds the by-member OK body alongside two Error bodies, one of them named for status 500.
 */
using System.Net.Http;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class MultipleProjectRolesByMemberGet
    {
        public ProjectRolesByMemberGetOKResponseContent ProjectRolesByMemberGetOKResponseContent { get; set; }
        public Error Error { get; set; }
        public Error Error500 { get; set; }

    }
}
