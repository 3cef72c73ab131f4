/*
 * Builds the action menu for a story detail view: an ordered list of story action item types goes
 * to the ActionMenu base, after which the story's menu DTO is injected.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;
    using System.Collections.Generic;

    public class DetailStoryActionMenu : ActionMenu {
        /// <summary>
        /// Compared with the defect detail list, this one adds parent-epic, create-template and
        /// generate-idea entries and converts to a defect instead of a story; entries reach the
        /// base in the order written.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
                                                                              typeof (TemplateGenerateStoryAction), typeof (StoryEditAction), typeof (Separator),
                                                                              typeof (StoryPlanAction), typeof (StoryAddTaskAction), typeof (StoryAddTestAction), typeof (StoryAddParentEpicAction),
                                                                              typeof (StoryCopyAction), typeof (StoryTemplateCopyAction), typeof (Separator), typeof (StoryQuickSignupAction),
                                                                              typeof (BlockSubmenu<StoryActionMenuDto>), typeof (StorySplitAction), typeof (StoryQuickCloseAction), typeof (StoryInactivateAction),
                                                                              typeof (StoryReactivateAction), typeof (StoryCreateTemplateAction),
                                                                              typeof (Separator), typeof (StoryConvertToDefectAndRedirectAction),
                                                                              typeof (StoryDeleteAction), typeof (Separator), typeof(StoryWatchAction), typeof(StoryUnwatchAction), typeof(StoryGenerateIdea)
                                                                          };

        public DetailStoryActionMenu(StoryActionMenuDto dto) : base(ActionItemTypes) {
            // Runs after the base has the type list, so the DTO arrives last.
            Inject(dto);
        }
    }
}
