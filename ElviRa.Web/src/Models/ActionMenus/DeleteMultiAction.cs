/*
 * Two delete menu items that are always visible and enabled and share one tag string.
 * DeleteMultiAction opens a popup by path, and PublicationDeleteMultiAction opens a modal on the
 * "AdminPublished" controller.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DeleteMultiAction : MultiselectPopupActionItem
    {
        public DeleteMultiAction() 
            :base("Widgets/Popups/DeleteWorkitems")
        {
        }

        public override bool Visible { get { return true; } }

        public override bool Enabled { get { return true; } }

        public override string Tag
        {
            get { return "Link'Delete"; }
        }
    }

    public class PublicationDeleteMultiAction : MultiselectMvcModalActionItem
    {
        public PublicationDeleteMultiAction() :
            base("AdminPublished", "DeleteDialog")
        {

        }

        public override bool Visible { get { return true; } }

        public override bool Enabled { get { return true; } }

        public override string Tag
        {
            get { return "Link'Delete"; }
        }
    }

}
