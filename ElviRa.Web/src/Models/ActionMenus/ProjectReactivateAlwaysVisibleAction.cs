/*
 * Visible only when the project's state is exactly Closed, with CheckReactivate deciding whether
 * it is enabled. It runs the same Scope.Reactivate operation as ProjectReactivateAction.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectReactivateAlwaysVisibleAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectReactivateAlwaysVisibleAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState == AssetState.Closed; } }

        public bool Enabled { get { return _dto.CheckReactivate; } }

        public string Href { get { return "operation:Scope.Reactivate"; } }

        public string Tag { get { return "Link'Reactivate'Scope"; } }
    }
}
