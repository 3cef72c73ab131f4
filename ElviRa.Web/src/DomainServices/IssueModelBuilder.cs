/*
 * Supplies the issue-specific pieces of a detail page on top of the generic ModelBuilder, which
 * handles summaries, hovers, links, conversations and custom fields. Relationships come from the
 * injected relationship builder. The quick action is an edit popup unless the base class reports
 * the issue read-only. The tab bar adds a visualize tab, gated per issue by the visualization
 * service. The database, stream, member and link services are passed straight to the base
 * constructor.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class IssueModelBuilder : ModelBuilder<IssueHoverViewModel, IssueSummaryViewModel>
    {
        private readonly IssueSummaryRelationshipBuilder _issueSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;

        public IssueModelBuilder(IssueSummaryRelationshipBuilder issueSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, IVisualizationService visualizationService, ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _issueSummaryRelationshipBuilder = issueSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
        }

        public override object Relations(string oidToken)
        {
            return _issueSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            var quickAction = QuickActionIfReadOnly(oidToken);

            // QuickActionIfReadOnly returns null only for an editable issue, so only those get the
            // edit popup; a read-only issue keeps the base class's NullQuickAction.
            if (quickAction == null)
            {
                quickAction = new QuickAction {Href = "popup:Widgets/Details/QuickEditIssue?oid=" + oidToken, TextKey = "Link'Edit"};
            }

            return quickAction;

        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // The visualize tab's flag is computed from the oid on every call, so the tab bar
            // reflects the current visualization setting for that issue.
            return _tabBarViewModelBuilder
                .WithLinks()
                .WithTab("Label'Details'VisualizeTab", "visualize", _visualizationService.IsVisualizationEnabled(oidToken))
                .Build("issue", oidToken, selected);
        }
    }
}
