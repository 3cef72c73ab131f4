/*
 * Menu item that copies a non-template defect through the Copy operation with redirect.
 * DefectTemplateCopyAction covers templates with Visible exactly inverted, and both items enable
 * on CheckCopy.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectCopyAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectCopyAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return !_dto.IsTemplate; } }
        public bool Enabled { get { return CheckOperationValidator(); } }

        private bool CheckOperationValidator()
        {
            return _dto.CheckCopy;
        }
        
        public string Href
        {
            get { return "operationandassetredirect:Copy"; }
        }
        
        public string Tag
        {
            get { return "Link'Copy'Defect"; }
        }
    }
}
