/*
 * Gives retrospectives their summary relations, quick action and tab bar. Each method takes the
 * oid token and either forwards it to one of two injected builders or builds a quick-edit popup
 * address from it, while the base class receives the database, stream, member and link services.
 * The two builder fields are the only state set here, assigned once in the constructor.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Supplies hover, summary, quick-edit and tab views for retrospectives.
    /// </summary>
    public class RetrospectiveModelBuilder : ModelBuilder<RetrospectiveHoverViewModel, RetrospectiveSummaryViewModel>
    {
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly RetrospectiveSummaryRelationshipBuilder _retrospectiveSummaryRelationshipBuilder;

        public RetrospectiveModelBuilder(TabBarViewModelBuilder tabBarViewModelBuilder , 
            RetrospectiveSummaryRelationshipBuilder retrospectiveSummaryRelationshipBuilder,  
            IDatabase database, 
            IStreamService streamService, 
            IMemberService memberService, 
            ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
             _retrospectiveSummaryRelationshipBuilder = retrospectiveSummaryRelationshipBuilder;
        }

        /// <summary>
        /// The result is typed only as object, so its shape is whatever the relationship builder
        /// creates.
        /// </summary>
        public override object Relations(string oidToken)
        {
            return _retrospectiveSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only action, when present, replaces the quick-edit popup; unlike change sets,
            // the action menu stays visible.
            var quickAction = QuickActionIfReadOnly(oidToken) ?? new QuickAction
            {
                Href = "popup:Widgets/Details/QuickEditRetrospective?oid=" + oidToken,
                TextKey = "Link'Edit",
            };

            // Either the read-only action or, for a token T, the popup with Href
            // popup:Widgets/Details/QuickEditRetrospective?oid=T and text key Link'Edit.
            return quickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Tabs include the links tab, unlike environments.
            return _tabBarViewModelBuilder.WithLinks().Build("retrospective", oidToken, selected);
        }
    }
}
