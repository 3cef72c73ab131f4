/*
 * Multiselect entries for member lists. Each subclasses a base item that receives routing data
 * through its constructor and supplies the Href, so the subclasses settle only Visible, Enabled
 * and Tag. Three open an MVC modal dialog under Member, two open popup widgets for inactivating or
 * reactivating, and one sets Member.NotifyViaEmail to true across the selection. Where visibility
 * is conditional, it depends only on whether the Member asset type is visible, never on the
 * selected members.
 */
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {

    #region Assign Default Role

    public class AssignDefaultRoleAction : MultiselectMvcModalActionItem {
        /// <summary>
        /// The strings Member and AssignDefaultRoleDialog go to the base class, which builds the
        /// Href from them.
        /// </summary>
        public AssignDefaultRoleAction() : base("Member", "AssignDefaultRoleDialog") { }

        public override bool Visible {
            // Tied to the Member asset type being visible; no per-member state is consulted, so
            // the entry is all-or-nothing for the whole selection.
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Assign'Admin Privileges"; }
        }
    }

    #endregion

    #region Assign Manager

    public class AssignManagerAction : MultiselectMvcModalActionItem {
        public AssignManagerAction() : base("Member", "AssignManagerDialog") { }

        public override bool Visible {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Assign'Manager"; }
        }
    }

    #endregion

    #region Inactivate Member

    /// <summary>
    /// Unconditionally shown and enabled, whatever the states of the selected members.
    /// </summary>
    public class MemberInactivateMultiAction : MultiselectPopupActionItem {
        public MemberInactivateMultiAction() : base("Widgets/Popups/InactivateMembers") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Inactivate'Member"; }
        }
    }

    #endregion

    #region Reactivate Member

    public class MemberReactivateMultiAction : MultiselectPopupActionItem {
        public MemberReactivateMultiAction() : base("Widgets/Popups/ReactivateMembers") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Reactivate'Member"; }
        }
    }
    #endregion

    #region Set MemberPreferences.NotifyViaEmail

    public class SetNotifyViaEmailAction : MultiselectUpdateActionItem {
        /// <summary>
        /// The base receives the attribute path Member.NotifyViaEmail and the value true as a
        /// string, so this entry only ever sets the flag and never clears it.
        /// </summary>
        public SetNotifyViaEmailAction() : base("Member.NotifyViaEmail", "true") { }

        public override bool Visible {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Set MemberPreferences'NotifyViaEmail"; }
        }
    }

    #endregion

    #region Assign Project Role

    public class AssignProjectRole : MultiselectMvcModalActionItem {
        public AssignProjectRole() : base("Member", "AssignProjectRoleDialog") { }

        public override bool Visible {
            get { return Helper.ToAssetType("Member").IsVisible(); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Assign'Member Project Role"; }
        }
    }

    #endregion
}
