/*
 * Holds three flags of an Epic asset, IsDeleted, CheckCopy and CheckSplit, each mapped by
 * AttributeDefinition to the same-named attribute.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using ElviRa.Retrieval;

    [AssetType("Epic")]
    public class EpicActionMenuDto : WorkitemMenuDto {
        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("CheckCopy")]
        public bool CheckCopy { get; set; }
        
        [AttributeDefinition("CheckSplit")]
        public bool CheckSplit { get; set; }
    }
}
