/*
 * Shown while the team's state sorts before Closed and enabled by CheckInactivate. It runs
 * Team.Inactivate directly, and TeamReactivateAction covers the remaining states.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TeamQuickCloseAction : IActionItem
    {
        private readonly TeamActionMenuDto _dto;

        public TeamQuickCloseAction(TeamActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return _dto.AssetState < AssetState.Closed; }}

        public bool Enabled { get { return _dto.CheckInactivate; }}

        public string Href { get {return "operation:Team.Inactivate"; }}

        public string Tag { get {return "Link'Inactivate'Team"; }}
    }
}
