/*
 * Checkbox field that keeps the base editability rules and also locks the flag when the asset's
 * token equals the logged-in user's token.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class ConversationsHiddenCheckboxField : CheckboxField
    {
        public ConversationsHiddenCheckboxField(IScriptSite scriptSite, IUpdaterSite updaterSite):base(scriptSite, updaterSite)
        {
        }

        public override bool IsEditable(ControlInfo info)
        {
            return base.IsEditable(info) && Security.LoggedInUser.Token != info.Asset.Oid.Token;
        }
    }
}
