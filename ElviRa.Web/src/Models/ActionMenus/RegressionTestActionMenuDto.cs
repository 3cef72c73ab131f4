/*
 * Carries the regression test's identifier and its delete, inactivate and reactivate flags, each
 * bound to the named asset attribute.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("RegressionTest")]
    public class RegressionTestActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }
    }
}
