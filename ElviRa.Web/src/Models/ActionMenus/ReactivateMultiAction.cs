/*
 * A popup menu item that uses the "Widgets/Popups/ReactivateWorkitems" path. It is always visible
 * and always enabled.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ReactivateMultiAction : MultiselectPopupActionItem
    {
        public ReactivateMultiAction(): base("Widgets/Popups/ReactivateWorkitems")
        {
        }

        public override bool Visible { get { return true; } }

        public override bool Enabled { get { return true; } }

        public override string Tag
        {
            get { return "Link'Reactivate"; }
        }
    }
}
