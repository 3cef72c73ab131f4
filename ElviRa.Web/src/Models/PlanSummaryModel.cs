/*
 * Summary of one regression plan for display. It holds named fields for the plan's text attributes
 * and its suite, test set and environment counts, plus a test status summary, edit URL, permission
 * flags and a scope ambit. The constructor only creates each Field with an attribute token;
 * PlanSummaryModelMapper fills the values.
 */
using System.Web.Script.Serialization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    [AssetType("RegressionPlan")]
    public class PlanSummaryModel : WithAmbit
    {
        public PlanSummaryModel()
        {
            Name = new Field<string>("Name");
            Number = new Field<string>("Number");
            Description = new Field<string>("Description");
            OwnerName = new Field<string>("Owner");
            ProjectName = new Field<string>("Scope");
            Reference = new Field<string>("Reference");
            // These tokens count every suite and test set. The mapper instead retrieves versions
            // filtered to assets whose AssetState is not Dead and writes those into the fields.
            SuiteCount = new Field<int>("RegressionSuites.@Count");
            TestSetCount = new Field<int>("RegressionSuites.TestSets.@Count");
            EnvironmentCount = new Field<int>("RegressionSuites.TestSets.Environment.@DistinctCount");
        }

        /// <summary>
        /// Colons are removed from Oid, so "RegressionPlan:7" gives
        /// "regression-plan-RegressionPlan7". A null Oid throws.
        /// </summary>
        public string HeadingID => $"regression-plan-{Oid.Replace(":", "")}";

        public string Oid { get; set; }
        public Field<string> Name { get; private set; }
        public Field<string> Number { get; private set; }
        public Field<string> Description { get; private set; }
        public Field<string> OwnerName { get; private set; }
        public Field<string> ProjectName { get; private set; }
        public Field<string> Reference { get; set; }
        public Field<int> SuiteCount { get; set; }
        public Field<int> TestSetCount { get; set; }
        public Field<int> EnvironmentCount { get; set; }
        public TestStatusSummary TestStatusSummary { get; set; }
        public string EditUrl { get; set; }
        public bool IsEditable { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDeletable { get; set; }

        /// <summary>
        /// ScriptIgnore keeps the ambit out of JavaScriptSerializer output.
        /// </summary>
        [ScriptIgnore]
        public Ambit Ambit { get; set; }

        public string GetIconMarkup()
        {
            // Resolves the icon service from the locator on every call instead of holding a
            // reference.
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIconMarkup("RegressionPlan");
        }
    }
}
