/*
 * Shows the iteration inactivate entry when the dto's CheckInactivate (bound to CheckClose) is
 * set. It is enabled unless the iteration is Deleted, and it opens the inactivate popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationInactivateAction : IActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationInactivateAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return _dto.CheckInactivate; }}

        public bool Enabled { get {return _dto.AssetState != AssetState.Deleted; } }

        public string Href {get {return "popup:Widgets/Details/InactivateTimebox";}}

        public string Tag {get {return "Link'Inactivate";}}
    }
}
