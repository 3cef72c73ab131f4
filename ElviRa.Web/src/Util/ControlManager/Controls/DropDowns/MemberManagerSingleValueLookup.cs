/*
 * Narrows a single-value lookup so it is editable only when the base rules allow it and the
 * current user holds the ManageMembers privilege. All other behaviour comes from the base lookup,
 * and the security provider is the only added dependency.
 */
using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    [Settings(typeof(StubSettings))]
    public class MemberManagerSingleValueLookup : SingleValueLookup {
        private readonly ISecurityProvider _securityProvider;
        public MemberManagerSingleValueLookup(IScriptSite scriptSite,
                                    ITextLinkBuilder textLinkBuilder,
                                    IProvideValueFilters filterProvider,
                                    IEndowObjects endowmentService,
                                    IOidBuilder oidBuilder,
                                    ISecurityProvider securityProvider,
                                    ILocalizer localizer)
            : base(scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer) {
            _securityProvider = securityProvider;
        }

        public override bool IsEditable(ControlInfo info) {
            var priv = _securityProvider.CurrentPrivileges;
            // Privileges are read on every call, but Has is reached only when base.IsEditable
            // returns true.
            return base.IsEditable(info) && priv.Has("ManageMembers");
        }
    }
}
