/*
 * Always shows the goal delete entry, enables it only when the dto reports IsDeletable, and opens
 * the delete goal details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalDeleteAction : IActionItem
    {
        private readonly GoalActionMenuDto _dto;

        public GoalDeleteAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        public bool Enabled { get {return _dto.IsDeletable; } }

        public string Href { get {return "popup:Widgets/Details/DeleteGoalDetails"; } }

        public string Tag { get {return "Link'Delete"; } }
    }
}
