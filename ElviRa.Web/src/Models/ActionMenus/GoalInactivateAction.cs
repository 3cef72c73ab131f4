/*
 * Shows the goal inactivate entry only when the dto's CheckInactivate flag is set. Once shown, it
 * is always enabled and opens the inactivate goal popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalInactivateAction : IActionItem
    {
        private readonly GoalActionMenuDto _dto;

        public GoalInactivateAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckInactivate; } }

        public bool Enabled { get {return true; } }

        public string Href {get {return "popup:Widgets/Details/InactivateGoal";} }

        public string Tag { get { return "Link'Inactivate'Goal"; } }
    }
}
