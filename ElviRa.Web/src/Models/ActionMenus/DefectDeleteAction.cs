/*
 * Menu item that opens the defect delete popup. It is hidden once the defect is deleted, and shown
 * but disabled when IsDeletable is false, so visibility and enabling come from separate dto
 * fields.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectDeleteAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectDeleteAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return !_dto.IsDeleted; } }
        public bool Enabled { get { return _dto.IsDeletable; } }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteDefectDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete'Defect"; }
        }
    }
}
