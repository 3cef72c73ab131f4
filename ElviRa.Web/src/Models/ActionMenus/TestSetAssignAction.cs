/*
 * Menu item that opens the assignment gadget for a test set. It is always visible and is enabled
 * unless the dto is read-only, using the same escaped FloatingActions config as the defect assign
 * item.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetAssignAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetAssignAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
        public bool Enabled { get { return !_dto.IsReadOnly; } }
        public string Href { get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/AssignmentGadget?config=" + System.Uri.EscapeDataString(FloatingActions.Config()); } }
        public string Tag { get { return "Link'Assign"; } }
    }
}
