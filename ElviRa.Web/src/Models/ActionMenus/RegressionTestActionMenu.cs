/*
 * Action menu for a regression test: watch and unwatch, a separator, then inactivate, reactivate
 * and delete. It is fed by a DTO with the test's Oid token, its two Check flags and its deletable
 * flag.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    public class RegressionTestActionMenu : ActionMenu {
        /// <summary>
        /// Separator is listed between the subscription entries and the inactivate, reactivate and
        /// delete entries.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] { 
            typeof(RegressionTestWatchAction), 
            typeof(RegressionTestUnwatchAction),
            typeof(Separator),
            typeof(RegressionTestInactivateAction),
            typeof(RegressionTestReactivateAction),
            typeof(RegressionTestDeleteAction)
        };

        public RegressionTestActionMenu(RegressionTestActionMenuDto dto) : base(ActionItemTypes) {
            this.Inject(dto);
        }
    }

    [AssetType("RegressionTest")]
    public class RegressionTestActionMenuDto {
        [OidAttribute]
        public string OidToken { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
