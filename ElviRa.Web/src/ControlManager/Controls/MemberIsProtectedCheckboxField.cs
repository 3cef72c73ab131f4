/*
 * Checkbox for a member's protected flag. It is editable only when the base rules allow it, the
 * asset is not the logged-in user, and the current user holds the ManageMembers privilege.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class MemberIsProtectedCheckboxField : CheckboxField
    {
        private readonly ISecurityProvider _securityProvider;

        public MemberIsProtectedCheckboxField(IScriptSite scriptSite, IUpdaterSite updaterSite, ISecurityProvider securityProvider) : base(scriptSite, updaterSite)
        {
            _securityProvider = securityProvider;
        }

        public override bool IsEditable(ControlInfo info)
        {
            // Short-circuit evaluation means the privilege check runs only after the first two
            // checks pass.
            return base.IsEditable(info) && Security.LoggedInUser != info.Asset.Oid && _securityProvider.HasPrivilege("ManageMembers");
        }
    }
}
