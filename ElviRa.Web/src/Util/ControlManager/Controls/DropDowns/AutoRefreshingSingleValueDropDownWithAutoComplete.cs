/*
 * Adds client-side auto refresh to the autocomplete drop-down, mirroring what the plain
 * auto-refreshing drop-down does for the standard one. The editable control from the base class is
 * built first. Its ID is then registered under a separate array name with the autocomplete refresh
 * script.
 */
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    class AutoRefreshingSingleValueDropDownWithAutoComplete : AutoCompleteSingleValueDropdown {
        public AutoRefreshingSingleValueDropDownWithAutoComplete(IControlManager controlManager,
                                                                    IScriptSite scriptSite,
                                                                    IMetaModel metaModel,
                                                                    ITextLinkBuilder textLinkBuilder)
            : base(controlManager, scriptSite, metaModel, textLinkBuilder) {
        }

        protected override V1ControlRenderer CreateEditableControl(ControlInfo info) {
            var dropdown = base.CreateEditableControl(info);
            // The array name differs from the plain auto-refreshing drop-down's, which keeps the
            // two kinds of control in separate lists.
            _scriptSite.RegisterArray("AutoRefreshingSingleValueDropDownWithAutoComplete AutoRefresh", dropdown.ID,
                                      "V1Next.Gadgets.AutoCompleteSingleValueDropdown.AutoRefresh(#)");
            return dropdown;
        }
    }
}
