/*
 * Menu item that opens the inactivate popup. It is shown only for non-template defects below
 * Closed, which mirrors DefectReactivateAction's check, and is enabled by the dto's
 * CheckInactivate flag.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectInactivateAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectInactivateAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (!_dto.IsTemplate && (_dto.AssetState < AssetState.Closed)); } }
        public bool Enabled { get { return _dto.CheckInactivate; } }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateDefect"; }
        }
        
        public string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }
}
