/*
 * Describes the Conduct Retrospective item, which is always shown and opens the retrospective
 * planner popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveConductAction : IActionItem, IMenuNode
    {
        private readonly RetrospectiveActionMenuDto _dto;

        public RetrospectiveConductAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // Enum comparison uses underlying values, so any state declared below Closed
            // qualifies; the item is greyed out once the retrospective is closed or read-only.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/RetrospectivePlanner"; }
        }

        public string Tag
        {
            get { return "Link'Conduct Retrospective"; }
        }
    }
}
