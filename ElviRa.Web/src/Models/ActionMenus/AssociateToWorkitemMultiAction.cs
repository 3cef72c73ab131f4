/*
 * A menu item that opens the AssociateToWorkitemDialog action on the "ChangeSet" controller as a
 * modal for multiple selected items. It is always visible and always enabled.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class AssociateToWorkitemMultiAction : MultiselectMvcModalActionItem
    {
        public AssociateToWorkitemMultiAction() : base("ChangeSet", "AssociateToWorkitemDialog")
        {

        }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'AssociateToWorkitem"; }
        }
    }
}
