/*
 * Declares the action menu for a single member and the DTO that feeds it. A static list of item
 * types fixes the menu's contents and is handed to the ActionMenu base. The DTO is tagged for the
 * Member asset type and carries that member's state and permission flags, and the constructor
 * passes it to Inject.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    /// <summary>
    /// The separators split the menu into edit, lifecycle and Ideas-administration groups. Order
    /// here is display order.
    /// </summary>
    public class MemberActionMenu : ActionMenu {
        /// <summary>
        /// The list holds types rather than instances, so one static list serves every menu, and
        /// Separator appears twice as a type. A new action must be added here at the position where
        /// it should appear.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] { 
            typeof(MemberEditAction),
            typeof(Separator),

            typeof(MemberFollowAction),
            typeof(MemberUnfollowAction),
            typeof(MemberPromoteCollaboratorAction),
            typeof(MemberInactivateAction),
            typeof(MemberReactivateAction),
            typeof(MemberInactivateCollaboratorAction),
            typeof(MemberReactivateCollaboratorAction),
            typeof(MemberDeleteAction),

            typeof(Separator),
            typeof(MemberMakeIdeasAdministratorAction),
            typeof(MemberRemoveIdeasAdministratorAction)
        };

        public MemberActionMenu(MemberActionMenuDto dto) : base(ActionItemTypes) {
            // This runs after the base constructor has received ActionItemTypes.
            this.Inject(dto);
        }
    }

    [AssetType("Member")]
    public class MemberActionMenuDto {
        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The Check flags come in inactivate and reactivate pairs, one pair for members and one
        /// for collaborators, with promotion as a single flag.
        /// </summary>
        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("CheckInactivateCollaborator")]
        public bool CheckInactivateCollaborator { get; set; }

        [AttributeDefinition("CheckReactivateCollaborator")]
        public bool CheckReactivateCollaborator { get; set; }

        [AttributeDefinition("CheckPromoteCollaborator")]
        public bool CheckPromoteCollaborator { get; set; }

        [AttributeDefinition("CanFollow")]
        public bool CanFollow { get; set; }

        [AttributeDefinition("CanUnfollow")]
        public bool CanUnfollow { get; set; }

        /// <summary>
        /// Read through IdeasUserCache. The two Ideas actions compare it to "Ideas Administrator"
        /// exactly.
        /// </summary>
        [AttributeDefinition("IdeasUserCache.IdeasRole")]
        public string IdeasRole { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        /// <summary>
        /// Takes no explicit attribute name.
        /// </summary>
        [AttributeDefinition]
        public bool IsCollaborator { get; set; }
    }
}
