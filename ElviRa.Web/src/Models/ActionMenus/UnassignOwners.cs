/*
 * Three menu items that open unassign dialogs on the "Member" controller. Each is visible only
 * when the Member asset type is visible and is always enabled.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class UnassignOwners : MultiselectMvcModalActionItem
    {
        public UnassignOwners() : base("Member", "UnassignWorkitemToOwnersDialog") { }

        public override bool Visible
        {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'UnassignOwners"; }
        }
    }
    /// <summary>
    /// Has the same tag string as UnassignIssueToOwner and differs from it only in the dialog
    /// action.
    /// </summary>
    public class UnassignRequestToOwner : MultiselectMvcModalActionItem
    {
        public UnassignRequestToOwner() : base("Member", "UnassignRequestToOwnerDialog") { }

        public override bool Visible
        {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'UnassignOwner"; }
        }
    }
    /// <summary>
    /// Same rules as UnassignRequestToOwner, but opens the issue dialog.
    /// </summary>
    public class UnassignIssueToOwner : MultiselectMvcModalActionItem
    {
        public UnassignIssueToOwner() : base("Member", "UnassignIssueToOwnerDialog") { }

        public override bool Visible
        {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'UnassignOwner"; }
        }
    }
}
