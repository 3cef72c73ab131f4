/*
 * Always shows the goal edit entry, which opens the quick-edit goal popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalEditAction : IActionItem
    {
        private readonly GoalActionMenuDto _dto;

        public GoalEditAction(GoalActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        /// <summary>
        /// This relies on enum order: only states declared before Closed, on a goal that is not
        /// read-only, enable editing.
        /// </summary>
        public bool Enabled { get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; } }

        public string Href { get { return "popup:Widgets/Details/QuickEditGoal"; } }

        public string Tag { get { return "Link'Edit"; } }
    }
}
