/*
 * Flags and object token for a build run. BuildRunEditAction reads IsReadOnly to enable editing
 * and OidToken to address its popup.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("BuildRun")]
    public class BuildRunActionMenuDto
    {
        [Oid()]
        public string OidToken { get; set; }

        [AttributeDefinition()]
        public bool IsDeletable { get; set; }

        [AttributeDefinition()]
        public bool IsDeleted { get; set; }

        [AttributeDefinition()]
        public AssetState AssetState { get; set; }

        [AttributeDefinition()]
        public bool IsReadOnly { get; set; }

    }
}
