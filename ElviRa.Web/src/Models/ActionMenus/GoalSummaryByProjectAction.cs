/*
 * A constant goal menu entry that needs no dto, is always visible and enabled, and opens the
 * zoom-in goal page popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalSummaryByProjectAction : IActionItem 
    {
        public bool Visible { get { return true; } }

        public bool Enabled { get { return true; } }

        public string Href {get {return "popup:Widgets/Containers/Details/ZoomInGoalPage"; } }

        public string Tag {get {return "Link'ZoomIn";}}
    }
}
