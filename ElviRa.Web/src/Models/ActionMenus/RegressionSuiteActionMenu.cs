/*
 * Action menu for a regression suite, built from generate-test-set, watch, unwatch and delete
 * entries, and given the suite DTO through Inject after the base constructor.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    public class RegressionSuiteActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(RegressionSuiteGenereteTestSetAction),
            typeof(RegressionSuiteWatchAction),
            typeof(RegressionSuiteUnwatchAction),
            typeof(RegressionSuiteDeleteAction),
        };

        public RegressionSuiteActionMenu(RegressionSuiteActionMenuDto dto) : base(ActionItemTypes) {
            this.Inject(dto);
        }
    }
}
