/*
 * Extends the single-value drop-down so that every editable rendering is also registered for
 * client-side auto refresh. The base control is built first because its ID is what the registered
 * script receives.
 */
using ElviRa.Meta;
using ElviRa.Web;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    class AutoRefreshingSingleValueDropDown : SingleValueDropDown {
        public AutoRefreshingSingleValueDropDown(IControlManager controlManager,
                                                    IScriptSite scriptSite,
                                                    IMetaModel metaModel,
                                                    ITextLinkBuilder textLinkBuilder)
            : base(controlManager, scriptSite, metaModel, textLinkBuilder) {
        }

        protected override V1ControlRenderer CreateEditableControl(ControlInfo info) {
            var dropdown = base.CreateEditableControl(info);
            // Entries go into a named array, so several drop-downs on one page each add their own
            // ID to the same list.
            _scriptSite.RegisterArray("AutoRefreshingSingleValueDropDown AutoRefresh", dropdown.ID, "V1Next.Gadgets.SingleValueDropDown.AutoRefresh(#)");
            return dropdown;
        }
    }
}
