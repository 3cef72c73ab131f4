/*
 * Action menu for a regression plan listing watch, unwatch and delete entries, with the DTO that
 * carries the plan's Oid token, its count of live suites and its deletable flag.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    public class RegressionPlanActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(RegressionPlanWatchAction),
            typeof(RegressionPlanUnwatchAction),
            typeof(RegressionPlanDeleteAction)
        };

        public RegressionPlanActionMenu(RegressionPlanActionMenuDto dto) : base(ActionItemTypes) {
            this.Inject(dto);
        }
    }

    [AssetType("RegressionPlan")]
    public class RegressionPlanActionMenuDto {
        [OidAttribute]
        public string OidToken { get; set; }

        /// <summary>
        /// Counts only suites whose IsDeleted is False; the delete entry needs this count to be 0.
        /// </summary>
        [AttributeDefinition("RegressionSuites[IsDeleted='False'].@Count")]
        public int RegressionSuitesCount { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
