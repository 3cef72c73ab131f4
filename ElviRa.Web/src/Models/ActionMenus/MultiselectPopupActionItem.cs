/*
 * Base for items that carry the "multiselectpopup" scheme together with a popup path.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MultiselectPopupActionItem : SchemedActionItem
    {
        private const string Scheme = "multiselectpopup";

        protected MultiselectPopupActionItem(string path) : base(Scheme, path) { }
    }
}
