/*
 * Flags read by the build-project actions. The deletion flags drive delete, IsReadOnly drives
 * edit, and the Check flags enable inactivate or reactivate. AssetState chooses which of those two
 * is listed.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{    
    [AssetType("BuildProject")]
    public class BuildProjectActionMenuDto
    {
        [AttributeDefinition()]
        public bool IsDeletable { get; set; }

        [AttributeDefinition()]
        public bool IsDeleted { get; set; }

        [AttributeDefinition()]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition()]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition()]
        public AssetState AssetState { get; set; }

        [AttributeDefinition()]
        public bool IsReadOnly { get; set; }
    }
}
