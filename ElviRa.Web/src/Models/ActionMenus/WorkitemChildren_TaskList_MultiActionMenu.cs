/*
 * Multi-action menu for a workitem's task list with delete and copy-task-to-backlog actions, and
 * no default item.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class WorkitemChildren_TaskList_MultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes = new[]
        {
            typeof(DeleteMultiAction),
            typeof(CopyTaskToBacklogMultiAction),
        };

        public WorkitemChildren_TaskList_MultiActionMenu()
            : base(ActionItemTypes)
        {
        }
    }
}
