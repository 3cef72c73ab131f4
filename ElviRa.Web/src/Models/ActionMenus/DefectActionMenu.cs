/*
 * Builds the defect action menu by handing the base ActionMenu a fixed, ordered list of item types
 * and then the defect's menu data through Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectActionMenu : ActionMenu
    {
        /// <summary>
        /// Order here is display order, and Separator appears four times to split the groups.
        /// Entries are types rather than instances, and the list is static, so every menu shares
        /// it.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof (DefectEditAction),
            typeof (Separator),
            typeof (DefectPlanAction),
            typeof (DefectAddTaskAction),
            typeof (DefectAddTestAction),
            typeof (DefectCopyAction),
            typeof (Separator),
            typeof (DefectQuickSignupAction),
            typeof (BlockSubmenu<DefectActionMenuDto>),
            typeof (DefectSplitAction),
            typeof (DefectQuickCloseAction),
            typeof (DefectInactivateAction),
            typeof (DefectReactivateAction),
            typeof (Separator),
            typeof (DefectConvertToStoryAction),
            typeof (DefectDeleteAction),
            typeof (Separator),
            typeof (DefectWatchAction),
            typeof (DefectUnwatchAction),
        };

        public DefectActionMenu(DefectActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
