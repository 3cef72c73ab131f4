/*
 * Supplies the strategic theme's details-view pieces on top of the shared ModelBuilder. Relations
 * come from a dedicated relationship builder. The quick action prefers whatever the base class
 * returns for read-only themes and otherwise offers a quick-edit popup. The tab bar holds links
 * plus a sunburst visualization and an OKRs tab, each enabled by a flag from the visualization
 * service or the feature toggles.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Config;

namespace ElviRa.Web.Controllers
{
    public class StrategicThemeModelBuilder : ModelBuilder<StrategicThemeHoverViewModel, StrategicThemeSummaryViewModel>
    {

        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly StrategicThemeSummaryRelationshipBuilder _relationshipBuilder;
        private readonly IVisualizationService _visualizationService;
        private readonly FeatureToggles _features;

        public StrategicThemeModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService,
                                  ILinkService linkService, IVisualizationService visualizationService, TabBarViewModelBuilder tabBarViewModelBuilder,
                                  StrategicThemeSummaryRelationshipBuilder relationshipBuilder,
                                  FeatureToggles features)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _relationshipBuilder = relationshipBuilder;
            _visualizationService = visualizationService;
            _features = features;
        }

        public override object Relations(string oidToken)
        {
            return _relationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            // When the read-only check yields nothing, an edit popup link for this oid is built
            // instead, labelled through the Link'Edit text key.
            if (action == null)
            {
                action = new QuickAction
                {
                    Href = "popup:Widgets/Details/QuickEditStrategicTheme?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return action;
        }
        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            var tabBarBuilder = _tabBarViewModelBuilder.WithLinks()
                .WithVisualization("Label'Details'VisualizeTab'StrategicSunburst", "VisualizeSunburst", _visualizationService.IsVisualizationEnabled(oidToken));
            // The OKRs tab is enabled when OKR linking is on or OKRs are migrated; either toggle
            // alone is enough.
            tabBarBuilder = tabBarBuilder.WithTab("Label'Details'OkrsTab", "okrs", _features.IsOKRLinkEnabled || _features.IsOKRMigrated);

            return tabBarBuilder.Build("strategictheme", oidToken, selected);
        }

    }
}
