/*
 * Lists the story actions for a card on the task board and passes them, together with the story's
 * menu data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TaskBoardStoryCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Follows the story board order up to the state changes, then adds task and test items and
        /// drops move-to-top; five Separator entries split the list into six runs, the last holding
        /// only delete.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(StoryEditAction),
                typeof(Separator),
                typeof(StoryCopyAction),
                typeof(Separator),

                typeof(StoryAssignAction),

                typeof(StoryTrackAction),
                typeof(StoryQuickSignupAction),

                typeof(StoryPlanAction),

                typeof(BlockSubmenu<StoryActionMenuDto>),

                typeof(StoryQuickCloseAction),
                typeof(StoryInactivateAction),
                typeof(StoryReactivateAction),
                typeof(Separator),

                typeof(StoryAddTaskAction),
                typeof(StoryAddTestAction),
                typeof(Separator),

                typeof(StoryConvertToDefectAction),

                typeof(StoryWatchAction),
                typeof(StoryUnwatchAction),
                typeof(Separator),

                typeof(StoryDeleteAction)
            };

        public TaskBoardStoryCardActionMenu(StoryActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
