/*
 * Multi-select menu for a regression test list. It offers the four listed actions in order, adds a
 * rank submenu on request, and makes moving to another project the default.
 */
using System;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public class ProductPlanning_RegressionTestList_MultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = new[] {
            typeof(RegressionTestMoveToProjectMultiAction),
            typeof(RegressionTestInactivateMultiAction),
            typeof(RegressionTestReactivateMultiAction),
            typeof(RegressionTestDeleteMultiAction)
        };

        public ProductPlanning_RegressionTestList_MultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes) {
            
            // Ranking is added only for non-null options with RankingVisible true. The options are
            // injected before the submenu is added.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            
            SetDefaultActionItem<RegressionTestMoveToProjectMultiAction>();
        }
    }
}
