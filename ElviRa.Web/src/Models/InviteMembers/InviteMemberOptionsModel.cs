/*
 * Inputs for the invite form: the project tree, selectable roles, and whether project invitation
 * is allowed.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.InviteMembers 
{
    public class InviteMemberOptionsModel 
    {
        public IList<Project> Tree { get; set; }
        public IEnumerable<Role> Roles { get; set; }
        public bool CanInviteToProject { get; set; }
    }
}
