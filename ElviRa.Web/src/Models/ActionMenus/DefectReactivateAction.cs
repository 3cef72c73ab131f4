/*
 * Menu item that runs Defect.Reactivate. It appears only for non-template defects at or above
 * Closed, exactly where DefectInactivateAction hides, and it is enabled on the CheckReactivate
 * flag.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectReactivateAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectReactivateAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (!_dto.IsTemplate && _dto.AssetState >= AssetState.Closed); } }
        public bool Enabled { get { return _dto.CheckReactivate; } }

        public string Href
        {
            get { return "operation:Defect.Reactivate"; }
        }
        
        public string Tag
        {
            get { return "Link'Reactivate'Defect"; }
        }
    }
}
