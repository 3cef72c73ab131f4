/*
 * Idea menu built from one DTO. The array order, with three Separator entries, splits the items
 * into four groups: generation, appropriateness and author actions, status marks, and category
 * editing.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IdeaActionMenu : ActionMenu
    {
        public IdeaActionMenu(IdeaActionMenuDto dto) : base(ActionItemTypes) {           
            Inject(dto);
        }

        /// <summary>
        /// Separator appears three times, so the types in this list are not unique.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(IdeaGenerateStoryAction), typeof(IdeaGenerateRequestAction), typeof(IdeaGenerateEpicAction), typeof(Separator), typeof(IdeaMarkInappropriateAction), typeof(IdeaMarkAppropriateAction), typeof(IdeaSuspendAuthorAction), typeof(IdeaEnableAuthorAction), typeof(Separator), typeof(IdeaMarkCandidateAction), typeof(IdeaMarkPendingAction), typeof(IdeaMarkPlannedAction), typeof(IdeaMarkNotPlannedAction), typeof(IdeaMarkCompletedAction), typeof(Separator), typeof(IdeaEditCategoryAction) };
    }
}
