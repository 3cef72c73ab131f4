/*
 * Variant of the multi-value dropdown gadget that shows each read-only value by its long name
 * instead of its short name.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class GoalMultiValueDropDownGadget : MultiValueDropDownGadget {
        public GoalMultiValueDropDownGadget(ITextLinkBuilder textLinkBuilder, IUrlResolver urlResolver) : base(textLinkBuilder, urlResolver) { }

        protected override string NamePicker(string longname, string shortname) {
            return longname;
        }
    }
}
