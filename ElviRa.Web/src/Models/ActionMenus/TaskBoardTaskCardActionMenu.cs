/*
 * Lists the task actions for a card on the task board and passes them, together with the task's
 * menu data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TaskBoardTaskCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Has no copy, plan or block entries; three Separator entries set apart edit, then assign
        /// through reactivate, then watch, unwatch and move-to-top, then delete.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(TaskEditAction),
                typeof(Separator),

                typeof(TaskAssignAction),

                typeof(TaskTrackAction),
                typeof(TaskQuickSignupAction),

                typeof(TaskQuickCloseAction),
                typeof(TaskConvertToStoryAction),
                typeof(TaskConvertToDefectAction),
                typeof(TaskInactivateAction),
                typeof(TaskReactivateAction),
                typeof(Separator),

                typeof(TaskWatchAction),
                typeof(TaskUnwatchAction),

                typeof(TaskMoveCardToTopAction),
                typeof(Separator),

                typeof(TaskDeleteAction)
            };
        public TaskBoardTaskCardActionMenu(TaskActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
