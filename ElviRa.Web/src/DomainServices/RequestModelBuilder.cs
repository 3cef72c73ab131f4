/*
 * Supplies the request-specific parts of the detail and hover models on top of the generic
 * ModelBuilder. Relations hands off to RequestSummaryRelationshipBuilder. QuickAction falls back
 * to an edit popup when the base class offers no read-only action. TabBar loads the request
 * summary so that template requests never get the visualize tab.
 */
using Microsoft.AspNet.SignalR;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Services;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class RequestModelBuilder : ModelBuilder<RequestHoverViewModel, RequestSummaryViewModel>
    {
        private readonly RequestSummaryRelationshipBuilder _requestSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;

        public RequestModelBuilder(
            RequestSummaryRelationshipBuilder requestSummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder,
            Persistence.IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            IVisualizationService visualizationService,
            ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _requestSummaryRelationshipBuilder = requestSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
        }

        public override object Relations(string oidToken)
        {
            return _requestSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // The base class's read-only action takes precedence. The edit popup is built only
            // when that call returns null.
            var quickAction = QuickActionIfReadOnly(oidToken);
            if (quickAction == null)
            {
                // The token is appended as is, so a token of Request:1234 gives
                // popup:Widgets/Details/QuickEditRequest?oid=Request:1234.
                quickAction = new QuickAction
                    {
                        Href = "popup:Widgets/Details/QuickEditRequest?oid=" + oidToken,
                        TextKey = "Link'Edit"
                    };
            }
            return quickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            var request = Database.FindByIdIncludingDeleted<RequestSummaryViewModel>(oidToken);
            // Visualization needs both the service's approval and a non-template request. Because
            // of the &&, IsTemplate is read only when the service returns true, yet the request is
            // always loaded beforehand.
            var visualizationIsEnabled = _visualizationService.IsVisualizationEnabled(oidToken) && !request.IsTemplate;

            // Tabs are added in call order (links, ideas, visualize), and "request" is passed to
            // Build as the asset kind.
            return _tabBarViewModelBuilder
                .WithLinks()
                .WithIdeas()
                .WithTab("Label'Details'VisualizeTab", "visualize", visualizationIsEnabled)
                .Build("request", oidToken, selected);
        }
      
   }
}
