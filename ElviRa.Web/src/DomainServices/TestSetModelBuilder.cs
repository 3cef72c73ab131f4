/*
 * Supplies the detail-view pieces for TestSet assets. These are a quick-edit action unless the
 * base returns a read-only one, relation entries from TestSetSummaryRelationshipBuilder, a
 * delivery model from DeliveryRelationshipBuilder, and a tab bar. The tab bar always has links and
 * a visualize tab whose flag comes from the visualization service. It gains a delivery tab only
 * when the ContinuumFeatures feature is visible.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    public class TestSetModelBuilder : ModelBuilder<TestSetHoverViewModel, TestSetSummaryViewModel> {
        private readonly TestSetSummaryRelationshipBuilder _testSetSummaryRelationshipBuilder;
        private readonly DeliveryRelationshipBuilder _deliveryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;

        public TestSetModelBuilder(
            TestSetSummaryRelationshipBuilder testSetSummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder,
            IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            IVisualizationService visualizationService,
            ILinkService linkService,
            DeliveryRelationshipBuilder deliveryRelationshipBuilder
            ) : base(database, streamService, memberService, linkService) {
            _testSetSummaryRelationshipBuilder = testSetSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
            _deliveryRelationshipBuilder = deliveryRelationshipBuilder;
        }

        /// <summary>
        /// Same pattern as the other builders: the base's read-only action wins, and otherwise the
        /// QuickEditTestSet popup opens for this token.
        /// </summary>
        public override QuickAction QuickAction(string oidToken) {
            var action = QuickActionIfReadOnly(oidToken);
            if (action == null) {
                action = new QuickAction {
                    Href = "popup:Widgets/Details/QuickEditTestSet?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return action;
        }

        public override object Relations(string oidToken) {
            return _testSetSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// This is not an override, so it can only be reached through the concrete
        /// TestSetModelBuilder type.
        /// </summary>
        public object Delivery(string oidToken) {
            return _deliveryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected) {
            // tabBar is reassigned from WithTab's return value, so the delivery tab is added to
            // whatever builder the previous call returned.
            var tabBar = _tabBarViewModelBuilder.WithLinks().WithTab("Label'Details'VisualizeTab", "visualize", _visualizationService.IsVisualizationEnabled(oidToken));
            if(VisibilityExtensions.IsFeatureVisible("ContinuumFeatures")) {
                tabBar = tabBar.WithTab("Label'Details'DeliveryTab", "delivery", true);
            }
            // "testset" is the type key passed to Build along with the OID and the selected tab
            // name.
            return tabBar.Build("testset", oidToken, selected);
        }
    }
}
