/*
 * Supplies the regression test hooks of the base ModelBuilder. Relations come from
 * RegressionTestSummaryRelationshipBuilder, the quick action is an edit link unless the base
 * read-only helper returns one, and the tab bar holds only the standard links tabs.
 */
namespace ElviRa.Web.DomainServices
{
    using ElviRa.Model;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Persistence;

    public class RegressionTestModelBuilder : ModelBuilder<RegressionTestHoverViewModel,RegressionTestSummaryViewModel>
    {
        private readonly RegressionTestSummaryRelationshipBuilder _regressionTestSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        public RegressionTestModelBuilder(
            RegressionTestSummaryRelationshipBuilder regressionTestSummaryRelationshipBuilder, 
            TabBarViewModelBuilder tabBarViewModelBuilder, 
            IDatabase database, 
            IStreamService streamService, 
            IMemberService memberService, 
            ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _regressionTestSummaryRelationshipBuilder = regressionTestSummaryRelationshipBuilder;
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // When the read-only helper returns null, a token T yields
            // "popup:Widgets/Details/QuickEditRegressionTest?oid=T" with the "Link'Edit" text key.
            // Otherwise the helper's quick action is returned as it is.
            var qa = QuickActionIfReadOnly(oidToken);
            if (qa == null)
            {
                qa = new QuickAction();
                qa.Href = "popup:Widgets/Details/QuickEditRegressionTest?oid=" + oidToken;
                qa.TextKey = "Link'Edit";
            }

            return qa;
        }

        public override object Relations(string oidToken)
        {
            // The relations model is built afresh from the counts record on each call.
            return _regressionTestSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Built under the asset name "RegressionTest", with the requested tab selected.
            return _tabBarViewModelBuilder.WithLinks().Build("RegressionTest", oidToken, selected);
        }
    }
}
