/*
 * Base for multi-select modal items. It fixes the scheme to "multiselectmvcmodal" and passes the
 * controller, action and optional route values on to MvcActionItem.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MultiselectMvcModalActionItem : MvcActionItem
    {
        private const string Scheme = "multiselectmvcmodal";

        protected MultiselectMvcModalActionItem(string controller, string action)
            : base(Scheme, controller, action) {}

        protected MultiselectMvcModalActionItem(string controller, string action, object routeValues)
            : base(Scheme, controller, action, routeValues) {}
    }
}
