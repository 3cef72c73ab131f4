/*
 * Defect-specific menu flags. Each property is bound by AttributeDefinition to a Defect attribute
 * of the same name, except CheckConvertToStory, which reads CanConvertToStory.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Defect")]
    public class DefectActionMenuDto : PrimaryWorkitemMenuDto
    {
        [AttributeDefinition("CanConvertToStory")] 
        public bool CheckConvertToStory { get; set; }

        [AttributeDefinition("CheckQuickSignup")]
        public bool CheckQuickSignup { get; set; }

        [AttributeDefinition("CheckQuickClose")]
        public bool CheckQuickClose { get; set; }

        [AttributeDefinition("CheckSplit")]
        public bool CheckSplit { get; set; }
    }
}
