/*
 * Shows the project inactivate entry only when CheckInactivate is set, always enables it, and runs
 * the Scope.Inactivate operation directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectInactivateAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectInactivateAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckInactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:Scope.Inactivate"; } }

        public string Tag { get { return "Link'Inactivate'Scope"; } }
    }
}
