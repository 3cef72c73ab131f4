/*
 * Multi-action menu for a workitem's test list with delete, copy-test-to-backlog and
 * generate-regression-test actions.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus {
    public class WorkitemChildren_TestList_MultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = new[]
        {
            typeof (DeleteMultiAction),
            typeof (CopyTestToBacklogMultiAction),
            typeof (GenerateRegressionTestMultiAction),
        };
        public WorkitemChildren_TestList_MultiActionMenu() : base(ActionItemTypes) {}
    }
}
