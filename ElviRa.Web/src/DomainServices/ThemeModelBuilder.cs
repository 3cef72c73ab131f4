/*
 * Supplies the detail-view pieces for Theme assets through the ModelBuilder base: relation entries
 * from ThemeSummaryRelationshipBuilder, a quick-edit action unless the base returns a read-only
 * one, and a tab bar. The tab bar adds tree and topology visualization tabs, both gated by the
 * visualization service for the same OID.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    public class ThemeModelBuilder : ModelBuilder<ThemeHoverViewModel, ThemeSummaryViewModel> {
        private readonly ThemeSummaryRelationshipBuilder _themeSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;

        public ThemeModelBuilder(
            ThemeSummaryRelationshipBuilder themeSummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder,
            IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            IVisualizationService visualizationService,
            ILinkService linkService
            ) : base(database, streamService, memberService, linkService) {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
            _themeSummaryRelationshipBuilder = themeSummaryRelationshipBuilder;
        }

        public override object Relations(string oidToken) {
            return _themeSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// The base's read-only action takes precedence; otherwise the QuickEditTheme popup opens
        /// for this token.
        /// </summary>
        public override QuickAction QuickAction(string oidToken) {
            var action = QuickActionIfReadOnly(oidToken);
            if (action == null) {
                action = new QuickAction {
                    Href = "popup:Widgets/Details/QuickEditTheme?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return action;
        }

        /// <summary>
        /// Both visualization tabs get their enabled flag from separate IsVisualizationEnabled
        /// calls on the same OID, so they are on or off together. "theme" is the type key passed to
        /// Build.
        /// </summary>
        public override TabBarViewModel TabBar(string oidToken, string selected) {
            return _tabBarViewModelBuilder
                .WithLinks()
                .WithVisualization("Label'Details'VisualizeTab'Tree", "visualizetree", _visualizationService.IsVisualizationEnabled(oidToken))
                .WithVisualization("Label'Details'VisualizeTab'Topology", "visualizetopology", _visualizationService.IsVisualizationEnabled(oidToken))
                .WithLinks()
                .Build("theme", oidToken, selected);
        }
    }
}
