/*
 * Menu item that opens the assignment gadget in a modal for the defect. It is always shown and is
 * enabled only when the defect is not read-only. Its config comes from FloatingActions.Config,
 * escaped for the query string.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectAssignAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectAssignAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
        public bool Enabled { get { return !_dto.IsReadOnly; } }

        public string Href
        {
            get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/AssignmentGadget?config=" + System.Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Assign"; }
        }
    }
}
