/*
 * Supplies the milestone-specific parts of the hover and summary models built by ModelBuilder: the
 * relation panels, the edit quick action and the tab bar.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class MilestoneModelBuilder : ModelBuilder<MilestoneHoverViewModel, MilestoneSummaryViewModel>
    {
        private readonly MilestoneSummaryRelationshipBuilder _MilestoneSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        public MilestoneModelBuilder(MilestoneSummaryRelationshipBuilder MilestoneSummaryRelationshipBuilder,
                                        TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database,
            IStreamService streamService, IMemberService memberService, ILinkService linkService) :
            base(database, streamService, memberService, linkService)
        {
            _MilestoneSummaryRelationshipBuilder = MilestoneSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }
        public override object Relations(string oidToken)
        {
            return _MilestoneSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // A non-null action from the read-only check takes precedence, so the edit popup is
            // offered only when that check returns null.
            var action = QuickActionIfReadOnly(oidToken);

            if (action != null)
                return action;

            // Opens the quick-edit milestone widget as a popup, passing the oid token in the query
            // string.
            return new QuickAction
                        {
                            Href = "popup:Widgets/Details/QuickEditMilestone?oid=" + oidToken,
                            TextKey = "Link'Edit"
                        };
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // WithLinks is applied before Build, which receives the fixed asset type name
            // Milestone together with the oid and the selected tab.
            return _tabBarViewModelBuilder.WithLinks().Build("Milestone", oidToken, selected);
        }
    }
}
