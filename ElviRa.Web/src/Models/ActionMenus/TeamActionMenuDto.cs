/*
 * Carries the team's identifier, state and flags, each bound to the named asset attribute. The
 * team actions compare AssetState with Closed and read the check and delete flags.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Team")]
    public class TeamActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
