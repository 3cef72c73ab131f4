/*
 * Runs the same Scope.Inactivate operation as ProjectInactivateAction, but with the checks
 * swapped. It is visible for any project that is not read-only and whose state sorts before
 * Closed, while CheckInactivate only decides whether it is enabled.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectInactivateAlwaysVisibleAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectInactivateAlwaysVisibleAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; } }

        public bool Enabled { get { return _dto.CheckInactivate; } }

        public string Href { get { return "operation:Scope.Inactivate"; } }

        public string Tag { get { return "Link'Inactivate'Scope"; } }
    }
}
