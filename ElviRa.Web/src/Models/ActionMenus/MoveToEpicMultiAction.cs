/*
 * A menu item that opens the MoveToEpicDialog action on the "Epic" controller as a modal. It is
 * shown only when the Epic asset type is visible and is always enabled.
 */
using System.Web.Mvc;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class MoveToEpicMultiAction : MultiselectMvcModalActionItem
    {
        public MoveToEpicMultiAction() : base("Epic", "MoveToEpicDialog") { }

        public override bool Visible
        {
            get { return Helper.ToAssetType("Epic").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get
            {
                return "Link'MovetoEpic";
            }
        }
    }
}
