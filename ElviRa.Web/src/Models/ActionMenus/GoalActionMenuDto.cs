/*
 * Carries the goal attributes that the goal actions read. Each property is bound to the named
 * asset attribute, and OidToken is marked as the goal's identifier.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Goal")]
    public class GoalActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        /// <summary>
        /// GoalEditAction compares this with AssetState.Closed to decide whether editing is
        /// enabled.
        /// </summary>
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
