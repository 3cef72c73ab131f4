/*
 * Same ConvertToStory item as DefectConvertToStoryAction, with identical Href, Tag and enabling.
 * It differs only in Visible, which tests whether the Story asset type is visible rather than the
 * Defect asset type.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectConvertToStoryAndRedirectAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectConvertToStoryAndRedirectAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (!_dto.IsTemplate && Helper.ToAssetType("Story").IsVisible()); } }
        public bool Enabled { get { return CheckOperationValidator(); } }

        private bool CheckOperationValidator()
        {
            // Reads the same CanConvertToStory-backed flag as the other convert item.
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
