/*
 * A menu item that opens the MoveWorkitemToTeamDialog action on the "Team" controller as a modal.
 * It is visible only when the Team asset type is visible, and it is always enabled.
 */
using System.Web.Mvc;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class MoveToTeamMultiAction : MultiselectMvcModalActionItem
    {
        public MoveToTeamMultiAction() : base("Team", "MoveWorkitemToTeamDialog") { }

        public override bool Visible
        {
            get { return Helper.ToAssetType("Team").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'MovetoTeam"; }
        }
    }
}
