/*
 * Gives environments their summary relations, quick action and tab bar by handing each request to
 * an injected builder or to the base class, which receives the database, stream, member and link
 * services. Relations passes the oid token unchanged to the relationship builder, QuickAction
 * falls back to a quick-edit popup address built from that token, and TabBar forwards both the
 * token and the selected tab to the tab-bar builder.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Supplies hover, summary, quick-edit and tab views for environments.
    /// </summary>
    public class EnvironmentModelBuilder : ModelBuilder<EnvironmentHoverViewModel, EnvironmentSummaryViewModel>
    {
        /// <summary>
        /// Set once in the constructor and used only by Relations.
        /// </summary>
        private readonly EnvironmentSummaryRelationshipBuilder _environmentSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
 
        public EnvironmentModelBuilder(TabBarViewModelBuilder tabBarViewModelBuilder, EnvironmentSummaryRelationshipBuilder environmentSummaryRelationshipBuilder ,  
            IDatabase database, 
            IStreamService streamService, 
            IMemberService memberService, 
            ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _environmentSummaryRelationshipBuilder = environmentSummaryRelationshipBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _environmentSummaryRelationshipBuilder.Create(oidToken);
        }

        /// <summary>
        /// For a token T the fallback Href reads popup:Widgets/Details/QuickEditEnvironment?oid=T,
        /// with the token appended as is.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only action, when present, replaces the quick-edit popup; the action menu is
            // left visible.
            var quickAction = QuickActionIfReadOnly(oidToken) ?? new QuickAction
            {
                Href = "popup:Widgets/Details/QuickEditEnvironment?oid=" + oidToken,
                TextKey = "Link'Edit",
            };

            return quickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // Built without WithLinks, so environment tabs carry no links tab.
            return _tabBarViewModelBuilder.Build("Environment", oidToken, selected);
        }

    }
}
