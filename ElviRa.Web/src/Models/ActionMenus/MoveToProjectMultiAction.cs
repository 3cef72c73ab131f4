/*
 * A menu item that opens the MoveWorkitemToProjectDialog action on the "Project" controller as a
 * modal. It is always shown and enabled.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class MoveToProjectMultiAction : MultiselectMvcModalActionItem
    {
        public MoveToProjectMultiAction() : base("Project", "MoveWorkitemToProjectDialog") {}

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
            get { return "Link'MovetoProject"; }
        }
    }
}
