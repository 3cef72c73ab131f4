/*
 * Retrieval DTOs for member multiselect menus: a base holding the member's Oid, state, read-only
 * and self flags, and two subclasses that each add one Oid reference marked writeable.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    public class MemberMultiActionMenuDto : DTO {
        [OidAttribute]
        public Oid Oid { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("IsSelf")]
        public bool IsSelf { get; set; }
    }

    #region Assign Default Role

    public class AssignDefaultRoleDto : MemberMultiActionMenuDto {
        /// <summary>
        /// IsWriteable is set on DefaultRole only; the fields inherited from the base carry no such
        /// flag.
        /// </summary>
        [AttributeDefinition("DefaultRole", IsWriteable = true)]
        public Oid DefaultRole { get; set; }
    }

    #endregion

    #region Assign Manager

    public class AssignManagerDto : MemberMultiActionMenuDto {
        [AttributeDefinition("Manager", IsWriteable = true)]
        public Oid Manager { get; set; }
    }

    #endregion
}
