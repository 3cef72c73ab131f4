/*
 * Menu item for the ConvertToStory operation under the operationandassetredirect scheme. It is
 * hidden for templates and when the Defect asset type is not visible. It is enabled by the dto's
 * CheckConvertToStory flag, which is read from CanConvertToStory.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectConvertToStoryAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectConvertToStoryAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (!_dto.IsTemplate && Helper.ToAssetType("Defect").IsVisible()); } }
        public bool Enabled { get { return CheckOperationValidator(); } }

        private bool CheckOperationValidator()
        {
            return _dto.CheckConvertToStory;
        }
        
        public string Href
        {
            get { return "operationandassetredirect:ConvertToStory"; }
        }
        
        public string Tag
        {
            get { return "Link'ConvertToStory'Defect"; }
        }
    }
}
