/*
 * Lists the defect actions for a card on the task board and passes them, together with the
 * defect's menu data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TaskBoardDefectCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Five Separator entries split the list into six runs: edit, copy, plan through
        /// reactivate, add task and test, convert through unwatch, then delete. BlockSubmenu is
        /// closed over DefectActionMenuDto to match the constructor's dto, and unlike the story
        /// menus, plan comes before assign.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(DefectEditAction),
                typeof(Separator),
                typeof(DefectCopyAction),
                typeof(Separator),

                typeof(DefectPlanAction),

                typeof(DefectAssignAction),

                typeof(DefectTrackAction),
                typeof(DefectQuickSignupAction),

                typeof(BlockSubmenu<DefectActionMenuDto>),

                typeof(DefectQuickCloseAction),
                typeof(DefectInactivateAction),
                typeof(DefectReactivateAction),
                typeof(Separator),

                typeof(DefectAddTaskAction),
                typeof(DefectAddTestAction),
                typeof(Separator),

                typeof(DefectConvertToStoryAction),
                typeof(DefectWatchAction),
                typeof(DefectUnwatchAction),
                typeof(Separator),

                typeof(DefectDeleteAction)
            };
        public TaskBoardDefectCardActionMenu(DefectActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
