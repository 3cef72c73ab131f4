/*
 * Builds the action menu for a defect card on a story board from an ordered type list, then
 * injects the defect's menu DTO.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;
    using System.Collections.Generic;

    public class StoryBoardDefectCardActionMenu : ActionMenu {
        /// <summary>
        /// Unlike the defect detail list, this one has assign, track and move-card-to-top entries,
        /// uses DefectConvertToStoryAction rather than the redirect variant, and puts delete last
        /// after its own separator.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
                                                                              typeof (DefectEditAction), typeof (Separator), typeof (DefectCopyAction), typeof (Separator),
                                                                              typeof (DefectAssignAction), typeof (DefectTrackAction), typeof (DefectQuickSignupAction),
                                                                              typeof (DefectPlanAction), typeof (BlockSubmenu<DefectActionMenuDto>), typeof (DefectQuickCloseAction),
                                                                              typeof (DefectInactivateAction), typeof (DefectReactivateAction), typeof (Separator), typeof (DefectConvertToStoryAction),
                                                                              typeof (DefectWatchAction), typeof (DefectUnwatchAction), typeof (DefectMoveCardToTopAction), typeof (Separator), typeof (DefectDeleteAction)
                                                                          };

        public StoryBoardDefectCardActionMenu(DefectActionMenuDto dto) : base(ActionItemTypes) {
            // Runs after the base receives the types.
            Inject(dto);
        }
    }
}
