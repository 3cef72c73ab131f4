/*
 * Shown once the team's state is Closed or later, the complement of TeamQuickCloseAction, and
 * enabled by CheckReactivate. It runs Team.Reactivate directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TeamReactivateAction : IActionItem
    {
        private readonly TeamActionMenuDto _dto;

        public TeamReactivateAction(TeamActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return _dto.AssetState >= AssetState.Closed; }}

        public bool Enabled {get {return _dto.CheckReactivate; }}

        public string Href {get {return "operation:Team.Reactivate"; }}

        public string Tag {get {return "Link'Reactivate'Team"; }}
    }
}
