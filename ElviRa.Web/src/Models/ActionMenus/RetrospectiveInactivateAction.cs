/*
 * Describes the Inactivate item of the retrospective menu, which targets the
 * Retrospective.Inactivate operation rather than a popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveInactivateAction : IActionItem, IMenuNode
    {
        private readonly RetrospectiveActionMenuDto _dto;

        public RetrospectiveInactivateAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Hidden, not just disabled, when CheckInactivate is false; whenever the item is shown
            // it is also enabled.
            get { return _dto.CheckInactivate; }
        }

        public bool Enabled { get { return true; } }
        public string Href { get { return "operation:Retrospective.Inactivate"; } }
        public string Tag { get { return "Link'Inactivate'Retrospective"; } }
    }
}
