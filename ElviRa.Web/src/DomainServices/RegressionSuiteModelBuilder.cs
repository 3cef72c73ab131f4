/*
 * Supplies the regression suite hooks of the base ModelBuilder and also exposes them through
 * IRegressionSuiteModelBuilder. Relations come from RegressionSuiteSummaryRelationshipBuilder, and
 * the tab bar holds only the standard links tabs.
 */
namespace ElviRa.Web.DomainServices
{
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Persistence;

    public class RegressionSuiteModelBuilder : ModelBuilder<RegressionSuiteHoverViewModel, RegressionSuiteSummaryViewModel>, IRegressionSuiteModelBuilder
    {

        private readonly RegressionSuiteSummaryRelationshipBuilder _regressionSuiteSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public RegressionSuiteModelBuilder(
            TabBarViewModelBuilder tabBarViewModelBuilder,
            RegressionSuiteSummaryRelationshipBuilder regressionSuiteSummaryRelationshipBuilder,
            IDatabase database, 
            IStreamService streamService, 
            IMemberService memberService, 
            ILinkService linkService) : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _regressionSuiteSummaryRelationshipBuilder = regressionSuiteSummaryRelationshipBuilder;
        }

        public override object Relations(string oidToken)
        {
            // The relationship builder's Create returns object, so the relations model is passed
            // on untyped.
            return _regressionSuiteSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // The read-only helper's quick action is returned when present. Otherwise, a token T
            // yields "popup:Widgets/Details/QuickEditRegressionSuite?oid=T" with the "Link'Edit"
            // text key.
            var qa = QuickActionIfReadOnly(oidToken);
            if (qa == null)
            {
                qa = new QuickAction();
                qa.Href = "popup:Widgets/Details/QuickEditRegressionSuite?oid=" + oidToken;
                qa.TextKey = "Link'Edit";
            }

            return qa;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Built under the asset name "RegressionSuite", with the requested tab selected.
            return _tabBarViewModelBuilder.WithLinks().Build("RegressionSuite", oidToken, selected);
        }
    }
}
