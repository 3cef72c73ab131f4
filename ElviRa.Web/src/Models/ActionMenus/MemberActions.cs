/*
 * Single-selection entries for a member's action menu, each wrapping the same MemberActionMenuDto
 * and turning its flags into the Visible, Enabled, Href and Tag values the menu reads. Most
 * entries show or hide on one precomputed Check or Can flag and stay enabled. Edit and Delete are
 * always shown and are greyed out instead. The Ideas administrator pair also consult injected
 * services for the current user's privileges and whether Ideas is enabled, and build their Href
 * through the URL helper. Href values are prefixed strings naming an operation, a popup widget
 * path or a dialog route.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {

    #region Single Selection

    /// <summary>
    /// Always listed; whether it can be used depends on the member's state and read-only flag.
    /// </summary>
    public class MemberEditAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberEditAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Compares enum values, so any AssetState declared below Closed counts as editable.
            // Closed itself, and anything declared after it, disables the entry, as does
            // IsReadOnly.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:Widgets/Details/QuickEditMember"; }
        }

        public string Tag {
            get { return "Link'Edit'Member"; }
        }
    }

    /// <summary>
    /// Visibility comes entirely from CanFollow, while the Unfollow entry reads CanUnfollow, so
    /// which of the two appears is decided where the DTO is filled.
    /// </summary>
    public class MemberFollowAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberFollowAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CanFollow; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.Follow"; }
        }

        public string Tag {
            get { return "Link'Follow'Member"; }
        }
    }

    public class MemberUnfollowAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberUnfollowAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CanUnfollow; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.Unfollow"; }
        }

        public string Tag {
            get { return "Link'Unfollow'Member"; }
        }
    }

    /// <summary>
    /// Shown only when CheckPromoteCollaborator is set; once shown it is always enabled and
    /// requests the Member.PromoteCollaborator operation.
    /// </summary>
    public class MemberPromoteCollaboratorAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberPromoteCollaboratorAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CheckPromoteCollaborator; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.PromoteCollaborator"; }
        }

        public string Tag {
            get { return "Link'Promote'Collaborator"; }
        }
    }

    /// <summary>
    /// Inactivate and Reactivate hide rather than disable: an entry whose Check flag is false is
    /// not listed at all.
    /// </summary>
    public class MemberInactivateAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberInactivateAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CheckInactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.Inactivate"; }
        }

        public string Tag {
            get { return "Link'Inactivate'Member"; }
        }
    }

    public class MemberReactivateAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberReactivateAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CheckReactivate; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Member"; }
        }
    }
    /// <summary>
    /// Collaborator variant of inactivation. It reuses the Link'Inactivate'Member tag, so its label
    /// matches the plain Inactivate entry, while its Href targets Member.InactivateCollaborator.
    /// </summary>
    public class MemberInactivateCollaboratorAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberInactivateCollaboratorAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.CheckInactivateCollaborator; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.InactivateCollaborator"; }
        }

        public string Tag {
            get { return "Link'Inactivate'Member"; }
        }
    }

    public class MemberReactivateCollaboratorAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberReactivateCollaboratorAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Visible only when both the DTO flag is set and the GuestCollaborators feature is
            // visible. With the feature hidden, the entry stays out of the menu even when
            // CheckReactivateCollaborator is true. The Inactivate counterpart checks only its DTO
            // flag.
            get { return _dto.CheckReactivateCollaborator && VisibilityExtensions.IsFeatureVisible("GuestCollaborators"); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "operation:Member.ReactivateCollaborator"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Member"; }
        }
    }

    public class MemberDeleteAction : IActionItem {
        private readonly MemberActionMenuDto _dto;

        public MemberDeleteAction(MemberActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Always shown but greyed out unless IsDeletable; the deletion itself goes through the
            // DeleteMemberDetails popup.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteMemberDetails"; }
        }

        public string Tag {
            get { return "Link'Delete"; }
        }
    }

    /// <summary>
    /// Needs the URL helper, the Ideas service and the current user's privileges besides the DTO,
    /// so its constructor asks for all four.
    /// </summary>
    public class MemberMakeIdeasAdministratorAction : IActionItem {
        private readonly IUrlHelper _urlHelper;
        private readonly IIdeasService _ideasService;
        private readonly ICurrentMemberPrivileges _memberPrivileges;
        private readonly MemberActionMenuDto _dto;

        public MemberMakeIdeasAdministratorAction(MemberActionMenuDto dto, IUrlHelper urlHelper, IIdeasService ideasService, ICurrentMemberPrivileges memberPrivileges) {
            _dto = dto;
            _memberPrivileges = memberPrivileges;
            _ideasService = ideasService;
            _urlHelper = urlHelper;
        }

        public bool Visible {
            // Shown only for a non-collaborator, with Ideas enabled, to a user who can manage
            // members, and when the member is not already an Ideas Administrator. Calling Equals
            // on the literal means a null IdeasRole yields false, so a member with no role sees
            // this entry.
            get { return !_dto.IsCollaborator && _ideasService.IsEnabled && _memberPrivileges.CanManageMembers && !"Ideas Administrator".Equals(_dto.IdeasRole); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            // Href is the makeideasadmin prefix followed by the route to the LinkAccountDialog
            // action of IdeaForumSecurity, resolved by the URL helper each time the property is
            // read.
            get { return "makeideasadmin:" + _urlHelper.Action("LinkAccountDialog", "IdeaForumSecurity"); }
        }

        public string Tag {
            get { return "Link'MakeIdeasAdmin'Member"; }
        }
    }

    public class MemberRemoveIdeasAdministratorAction : IActionItem {
        private readonly IUrlHelper _urlHelper;
        private readonly IIdeasService _ideasService;
        private readonly ICurrentMemberPrivileges _memberPrivileges;
        private readonly MemberActionMenuDto _dto;

        public MemberRemoveIdeasAdministratorAction(MemberActionMenuDto dto, IUrlHelper urlHelper, IIdeasService ideasService, ICurrentMemberPrivileges memberPrivileges) {
            _dto = dto;
            _memberPrivileges = memberPrivileges;
            _ideasService = ideasService;
            _urlHelper = urlHelper;
        }

        public bool Visible {
            // Same conditions as the Make entry except that the role test is inverted, so for one
            // DTO at most one of the two is visible. A null IdeasRole hides this one.
            get { return !_dto.IsCollaborator && _ideasService.IsEnabled && _memberPrivileges.CanManageMembers && "Ideas Administrator".Equals(_dto.IdeasRole); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "removeideasadmin:" + _urlHelper.Action("RemoveIdeasAdmin", "IdeaForumSecurity"); }
        }

        public string Tag {
            get { return "Link'RemoveIdeasAdmin'Member"; }
        }
    }

    #endregion
}
