/*
 * Builds the defect-specific parts of a detail page on top of the shared ModelBuilder base: the
 * quick action, the relations panel, the delivery relations and the tab bar. Relations and
 * Delivery pass the oid token straight to their injected relationship builders. TabBar combines
 * two feature toggles, a feature visibility check and the visualization service to decide which
 * optional tabs join the link tabs before the bar is built.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class DefectModelBuilder : ModelBuilder<DefectHoverViewModel, DefectSummaryViewModel>
    {
        private readonly DefectSummaryRelationshipBuilder _defectSummaryRelationshipBuilder;
        private readonly DeliveryRelationshipBuilder _deliveryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;
        private readonly FeatureToggles _features;

        public DefectModelBuilder(DefectSummaryRelationshipBuilder defectSummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, 
            IMemberService memberService, IVisualizationService visualizationService, ILinkService linkService,
            DeliveryRelationshipBuilder deliveryRelationshipBuilder, FeatureToggles features)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
            _deliveryRelationshipBuilder = deliveryRelationshipBuilder;
            _defectSummaryRelationshipBuilder = defectSummaryRelationshipBuilder;
            _features = features;
        }

        /// <summary>
        /// A non-null result from QuickActionIfReadOnly takes precedence. Otherwise the
        /// QuickEditDefect popup is returned with the token appended as is: a token T yields
        /// "popup:Widgets/Details/QuickEditDefect?oid=T".
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            if (action != null) return action;
            return new QuickAction {Href = "popup:Widgets/Details/QuickEditDefect?oid=" + oidToken, TextKey = "Link'Edit"};
        }

        public override object Relations(string oidToken)
        {
            return _defectSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// Delivery is not an override, so callers must reach it through DefectModelBuilder itself
        /// rather than through the base type.
        /// </summary>
        public object Delivery(string oidToken)
        {
            return _deliveryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            var tabBar = _tabBarViewModelBuilder.WithLinks()
                .WithTab("Label'Details'VisualizeTab", "visualize", _visualizationService.IsVisualizationEnabled(oidToken));

            // Either OKR toggle is enough to add the OKRs tab. Each optional WithTab result is
            // assigned back to tabBar so that the added tab reaches Build whether WithTab changes
            // the builder or returns a new one.
            if (_features.IsOKRLinkEnabled || _features.IsOKRMigrated)
            {
                tabBar = tabBar.WithTab("Label'Details'OkrsTab", "okrs", true);
            }

            if ("ContinuumFeatures".IsFeatureVisible())
            {
                tabBar = tabBar.WithTab("Label'Details'DeliveryTab", "delivery", true);
            }

            return tabBar.Build("defect", oidToken, selected);
        }
    }
}
