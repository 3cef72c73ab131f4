/*
 * Lists the story actions for a card on the story board and passes them, together with the story's
 * menu data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class StoryBoardStoryCardActionMenu : ActionMenu
    {
        /// <summary>
        /// BlockSubmenu is closed over StoryActionMenuDto to match the constructor's dto. Unlike
        /// the task board story menu, this list has no add-task or add-test items, and it includes
        /// a move-to-top item before the final separator and delete.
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

                typeof(StoryConvertToDefectAction),

                typeof(StoryWatchAction),
                typeof(StoryUnwatchAction),

                typeof(StoryMoveCardToTopAction),
                typeof(Separator),

                typeof(StoryDeleteAction)
            };
        public StoryBoardStoryCardActionMenu(StoryActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
