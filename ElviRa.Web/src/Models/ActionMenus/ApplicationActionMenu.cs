/*
 * Defines the Application fields that the application action menu reads, and the menu itself. The
 * menu lists edit, promote and revoke actions and injects the DTO, which those actions take in
 * their constructors. The attributes map each property to an asset attribute, and the OID is
 * exposed both as a token string and as an Oid.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus {
    [AssetType("Application")]
    public class ApplicationActionMenuDto {
        [Oid]
        public string OidToken { get; set; }

        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsPublic")]
        public bool IsPublic { get; set; }

        [AttributeDefinition("IsRevoked")]
        public bool IsRevoked { get; set; }
    }

    public class ApplicationActionMenu : ActionMenu {
        private static readonly IEnumerable<System.Type> ActionItemTypes = new[] {
			typeof(ApplicationEditAction),
            typeof(ApplicationPromoteAction),
            typeof(ApplicationRevokeAction)
		};
        
        public ApplicationActionMenu(ApplicationActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }
    }
}
