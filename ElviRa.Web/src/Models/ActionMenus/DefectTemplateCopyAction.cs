/*
 * Menu item that copies a template defect. It is visible only when IsTemplate is true, the inverse
 * of DefectCopyAction, and is enabled on CheckCopy. Its Href adds MakeTemplate to the Copy
 * operation, while its Tag is the same as the non-template item's.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectTemplateCopyAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectTemplateCopyAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.IsTemplate; } }
        public bool Enabled { get { return CheckOperationValidator(); } }

        private bool CheckOperationValidator()
        {
            return _dto.CheckCopy;
        }
        
        public string Href
        {
            get { return "operationandassetredirect:Copy,MakeTemplate"; }
        }
        
        public string Tag
        {
            get { return "Link'Copy'Defect"; }
        }
    }
}
