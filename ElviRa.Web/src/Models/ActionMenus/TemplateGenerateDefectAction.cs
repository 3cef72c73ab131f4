/*
 * Menu item on a defect template that runs the Copy operation from it. It is visible only for
 * templates and enabled by CheckCopy. Its Href query sets appendCopyOf to false and skipRank to
 * true.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TemplateGenerateDefectAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public TemplateGenerateDefectAction(DefectActionMenuDto dto)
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
            get { return "operationandassetredirect:Copy?appendCopyOf=false&skipRank=true"; }
        }
        
        public string Tag
        {
            get { return "Link'Generate Defect"; }
        }
    }
}
