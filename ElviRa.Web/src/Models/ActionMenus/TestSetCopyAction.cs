/*
 * Menu item that copies a test set through the Copy operation with redirect. Unlike the defect
 * copy item it has no template check, so it is always visible, and CheckCopy alone decides
 * enabling.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetCopyAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetCopyAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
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
            get { return "Link'Copy'TestSet"; }
        }
    }
}
