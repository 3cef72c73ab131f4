/*
 * Filter panel for the task board; its handlers use the TaskBoard script root, and its empty
 * LoadScripts override registers no script.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets {
    public class TaskBoardFilterPanel : FilterPanelBase {
        public TaskBoardFilterPanel(IEnumerable itemPaths) : base(itemPaths) {}

        protected override void LoadScripts() {}
        
        protected override string ScriptRoot { get { return "V1Next.Gadgets.Filters.TaskBoard"; } }
    }
}
