/*
 * Carries the IsDeleted flag of a Workitem asset, mapped by AttributeDefinition.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using ElviRa.Retrieval;

    [AssetType("Workitem")]
    public class WorkitemActionMenuDto : WorkitemMenuDto {
        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }
    }
}
