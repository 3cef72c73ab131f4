/*
 * Answers whether the current member may manage members by checking the security provider's
 * current privileges for "ManageMembers" on each read.
 */
namespace ElviRa.Web.Util
{
    public class CurrentMemberPrivileges : ICurrentMemberPrivileges
    {
        private readonly ISecurityProvider _security;

        public CurrentMemberPrivileges(ISecurityProvider security)
        {
            _security = security;
        }

        public bool CanManageMembers
        {
            get { return _security.CurrentPrivileges.Has("ManageMembers"); }
        }
    }
}
