/*
 * Navigation view model listing regression plans with a selected index. Each nested Plan maps a
 * RegressionPlan's name, Oid and read-only flag, and also holds a URL and its suites.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    public class NavigationModel
    {
        public IEnumerable<Plan> Plans { get; set; }

        public int SelectedIndex;

        [AssetType("RegressionPlan")]
        public class Plan
        {
            /// <summary>
            /// Strips colons from the Oid: "RegressionPlan:1005" gives
            /// "regression-plan-RegressionPlan1005". A null Oid throws.
            /// </summary>
            public string HeadingID => $"regression-plan-{Oid.Replace(":", "")}";

            [AttributeDefinition("Name")]
            public string Title { get; set; }

            [Oid]
            public string Oid { get; set; }

            public string Url { get; set; }

            public IEnumerable<RegressionSuite> RegressionSuites { get; set; }

            /// <summary>
            /// Adding suites is allowed exactly when the plan is not read-only.
            /// </summary>
            public bool CanAddSuites => !IsReadOnly;

            [AttributeDefinition("IsReadOnly")]
            public bool IsReadOnly { get; set; }
        }
    }
}
