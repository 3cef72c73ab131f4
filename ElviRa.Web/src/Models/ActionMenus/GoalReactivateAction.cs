/*
 * Shows the goal reactivate entry only when CheckReactivate is set. Once shown, it is always
 * enabled and runs the Goal.Reactivate operation directly rather than opening a popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalReactivateAction : IActionItem
    {
        private readonly GoalActionMenuDto _dto;

        public GoalReactivateAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckReactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:Goal.Reactivate"; } }

        public string Tag { get { return "Link'Reactivate'Goal"; } }
    }
}
