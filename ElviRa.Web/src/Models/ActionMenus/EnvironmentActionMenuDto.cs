/*
 * Carries the environment fields that the menu actions read; the attributes tie the class to the
 * Environment asset type and each property to a named attribute.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Environment")]
    public class EnvironmentActionMenuDto
    {
        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        /// <summary>
        /// EnvironmentInactivateAction reads this flag to enable or grey out its item.
        /// </summary>
        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }
    }
}
