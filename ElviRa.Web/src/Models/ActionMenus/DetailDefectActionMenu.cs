/*
 * Builds the action menu for a defect detail view from a fixed, ordered list of action item types,
 * handing the list to the ActionMenu base and then injecting the defect's menu DTO.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;
    using System.Collections.Generic;

    public class DetailDefectActionMenu : ActionMenu {
        /// <summary>
        /// One static array shared by every instance; entries are passed to the base in this order,
        /// and Separator appears several times to divide the groups.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
                                                                              typeof (TemplateGenerateDefectAction), typeof (DefectEditAction), typeof (Separator),
                                                                              typeof (DefectPlanAction), typeof (DefectAddTaskAction), typeof (DefectAddTestAction), typeof (DefectCopyAction),
                                                                              typeof (DefectTemplateCopyAction), typeof (Separator), typeof (DefectQuickSignupAction),
                                                                              typeof (BlockSubmenu<DefectActionMenuDto>), typeof (DefectSplitAction), typeof (DefectQuickCloseAction),
                                                                              typeof (DefectInactivateAction), typeof (DefectReactivateAction), typeof (Separator), typeof (DefectConvertToStoryAndRedirectAction),
                                                                              typeof (DefectDeleteAction), typeof (Separator), typeof (DefectWatchAction), typeof (DefectUnwatchAction)
                                                                          };


        public DetailDefectActionMenu(DefectActionMenuDto dto) : base(ActionItemTypes) {
            // Injection follows the base constructor, so the DTO is supplied only after the type
            // list is set.
            Inject(dto);
        }
    }
}
