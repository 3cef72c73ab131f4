/*
 * Makes an email control whose attribute is always treated as required, regardless of the
 * attribute definition; everything else comes from the base Email control.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.Util.ControlManager.Controls {
    public class EmailRequiredField : Email {
        public EmailRequiredField(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite)
            : base(scriptSite, localizer, updaterSite) { }


        protected override bool IsRequired(IAttributeDefinition attributeDefinition) {
            return true;
        }
    }
}
