/*
 * Base for items that carry the "multiselectmvcpopup" scheme and a controller and action.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MultiselectMvcPopupActionItem : MvcActionItem
    {
        private const string Scheme = "multiselectmvcpopup";

        protected MultiselectMvcPopupActionItem(string controller, string action)
            : base(Scheme, controller, action) {}
    }
}
