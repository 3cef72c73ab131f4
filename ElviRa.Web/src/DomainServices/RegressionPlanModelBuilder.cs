/*
 * Supplies the regression plan hooks of the base ModelBuilder. Relations come from
 * RegressionPlanSummaryRelationshipBuilder, and the tab bar holds only the standard links tabs.
 */
namespace ElviRa.Web.DomainServices
{
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Persistence;

    public class RegressionPlanModelBuilder : ModelBuilder<RegressionPlanHoverViewModel, RegressionPlanSummaryViewModel>
    {

        private readonly RegressionPlanSummaryRelationshipBuilder _regressionPlanSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public RegressionPlanModelBuilder(
            TabBarViewModelBuilder tabBarViewModelBuilder,
            RegressionPlanSummaryRelationshipBuilder regressionPlanSummaryRelationshipBuilder,
            IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            ILinkService linkService
            ) : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _regressionPlanSummaryRelationshipBuilder = regressionPlanSummaryRelationshipBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _regressionPlanSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            var qa = QuickActionIfReadOnly(oidToken);
            // A quick action returned by the read-only helper is passed on unchanged. Only when it
            // is null is an edit link built: for a token T,
            // "popup:Widgets/Details/QuickEditRegressionPlan?oid=T" with the "Link'Edit" text key.
            if (qa == null)
            {
                qa = new QuickAction();
                qa.Href = "popup:Widgets/Details/QuickEditRegressionPlan?oid=" + oidToken;
                qa.TextKey = "Link'Edit";
            }

            return qa;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Built under the asset name "RegressionPlan", with the requested tab selected.
            return _tabBarViewModelBuilder.WithLinks().Build("RegressionPlan", oidToken, selected);
        }
    }
}
