/*
 * Multi-action menu holding only the generate-regression-test action, with no default item or
 * submenu.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class QuickTestList_MultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes = new[]
        {
                typeof(GenerateRegressionTestMultiAction)
        };

        public QuickTestList_MultiActionMenu()
            : base(ActionItemTypes)
        {
        }
    }
}
