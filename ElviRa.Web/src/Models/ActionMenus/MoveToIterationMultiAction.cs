/*
 * A menu item that opens the MoveToIterationDialog action on the "Iteration" controller as a
 * multi-select modal. It is always visible and enabled.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class MoveToIterationMultiAction : MultiselectMvcModalActionItem
    {
        public MoveToIterationMultiAction() : base("Iteration", "MoveToIterationDialog")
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
            get { return "Link'MovetoIteration"; }
        }
    }
}
