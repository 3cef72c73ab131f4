/*
 * Supplies the goal-specific parts of a detail page over the shared ModelBuilder base. Relations
 * delegates to GoalSummaryRelationshipBuilder. QuickAction prefers whatever QuickActionIfReadOnly
 * returns over the edit popup. TabBar adds only the visualize tab to the link tabs before building
 * for "goal".
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class GoalModelBuilder : ModelBuilder<GoalHoverViewModel, GoalSummaryViewModel>
    {
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly GoalSummaryRelationshipBuilder _goalSummaryRelationshipBuilder;
        private readonly IVisualizationService _visualizationService;

        public GoalModelBuilder(TabBarViewModelBuilder tabBarViewModelBuilder, GoalSummaryRelationshipBuilder goalSummaryRelationshipBuilder, 
            IDatabase database, IStreamService streamService, IMemberService memberService, IVisualizationService visualizationService,ILinkService linkService) 
            : base(database, streamService, memberService, linkService)
        {
            _goalSummaryRelationshipBuilder = goalSummaryRelationshipBuilder;
            _visualizationService = visualizationService;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _goalSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// The precedence matches the defect builder: a non-null QuickActionIfReadOnly result is
        /// returned as is, and otherwise the QuickEditGoal popup for this token is returned.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            if (action != null) return action;
            return new QuickAction {Href = "popup:Widgets/Details/QuickEditGoal?oid=" + oidToken, TextKey = "Link'Edit"};
        }

        /// <summary>
        /// Unlike the defect tab bar, no feature toggles are consulted here, and the visualize tab
        /// is the only optional one.
        /// </summary>
        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            return _tabBarViewModelBuilder.WithLinks()
                .WithTab("Label'Details'VisualizeTab", "visualize", _visualizationService.IsVisualizationEnabled(oidToken))
                .Build("goal", oidToken, selected);
        }
    }
}
