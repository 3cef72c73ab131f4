/*
 * Three menu items that open modal dialogs on the "Member" controller, each for a different dialog
 * action. Each one is shown only when the Member asset type is visible, and each is always
 * enabled.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class AssignToOwners : MultiselectMvcModalActionItem
    {
        public AssignToOwners() : base("Member", "AssignWorkitemToOwnersDialog") { }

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
            get { return "Link'AssignToOwners"; }
        }
    }
    /// <summary>
    /// Shares its tag string with AssignIssueToOwner and differs from it only in the dialog action.
    /// </summary>
    public class AssignRequestToOwner : MultiselectMvcModalActionItem
    {
        public AssignRequestToOwner() : base("Member", "AssignRequestToOwnerDialog") { }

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
            get { return "Link'AssignToOwner"; }
        }
    }
    /// <summary>
    /// Uses the same controller, visibility rule and tag as AssignRequestToOwner, but opens the
    /// issue dialog.
    /// </summary>
    public class AssignIssueToOwner : MultiselectMvcModalActionItem
    {
        public AssignIssueToOwner() : base("Member", "AssignIssueToOwnerDialog") { }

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
            get { return "Link'AssignToOwner"; }
        }
    }
}
