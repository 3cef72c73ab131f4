/*
 * Shows the project reactivate entry only when CheckReactivate is set, always enables it, and runs
 * the Scope.Reactivate operation directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectReactivateAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectReactivateAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckReactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:Scope.Reactivate"; } }

        public string Tag { get { return "Link'Reactivate'Scope"; } }
    }
}
