/*
 * Builds the regression test action menu from six action item types, with copy first. The base
 * receives the list, and then the RegressionTestActionMenuDto is passed to Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RegressionTestActionMenu : ActionMenu
    {
        public RegressionTestActionMenu(RegressionTestActionMenuDto dto) : base(ActionItemTypes)
        {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(RegressionTestCopyAction), typeof(RegressionTestInactivateAction), typeof(RegressionTestReactivateAction),
            typeof(RegressionTestWatchAction), typeof(RegressionTestUnwatchAction), typeof(RegressionTestDeleteAction)
        };
    }
}
