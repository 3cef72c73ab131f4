/*
 * Carries the project fields that the project menu actions read. AssetType("Scope") ties the class
 * to the Scope asset type, and each AttributeDefinition names the attribute its property is filled
 * from.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus {
    [AssetType("Scope")]
    public class ProjectActionMenuDto {
        [Oid] public string OidToken { get; set; }
        [AttributeDefinition("AssetState")]  public AssetState AssetState { get; set; }
        [AttributeDefinition("IsReadOnly")]  public bool IsReadOnly { get; set; }
        [AttributeDefinition("IsInactive")] public bool IsInactive { get; set; }
        [AttributeDefinition("CanMove")] public bool CanMove { get; set; }
        [AttributeDefinition("CanAddChild")] public bool CanAddChild { get; set; }
        /// <summary>
        /// The Check flags and IsDeletable arrive as ready-made booleans rather than being worked
        /// out here.
        /// </summary>
        [AttributeDefinition("CheckInactivate")] public bool CheckInactivate { get; set; }
        [AttributeDefinition("CheckReactivate")] public bool CheckReactivate { get; set; }
        [AttributeDefinition("IsDeletable")] public bool IsDeletable { get; set; }
    }
}
