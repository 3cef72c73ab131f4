/*
 * Supplies the release-specific parts of the hover and summary models: relation counts and
 * visibility, an edit quick action, and the tab bar. The shared work lives in ModelBuilder. This
 * class only delegates to its two builders and chooses the quick action.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices {
    public class ReleaseModelBuilder : ModelBuilder<ReleaseHoverViewModel, ReleaseSummaryViewModel> {
        private readonly ReleaseSummaryRelationshipBuilder _releaseSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public ReleaseModelBuilder(ReleaseSummaryRelationshipBuilder ReleaseSummaryRelationshipBuilder, 
            TabBarViewModelBuilder tabBarViewModelBuilder,
            IDatabase database, 
            IStreamService streamService, 
            IMemberService memberService, 
            ILinkService linkService)
            : base(database, streamService, memberService, linkService) {
            _releaseSummaryRelationshipBuilder = ReleaseSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        public override object Relations(string oidToken) {
            return _releaseSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken) {
            // A non-null result from the base read-only check takes precedence; the edit popup for
            // this release is offered only when that check returns null.
            var quickAction = QuickActionIfReadOnly(oidToken);

            if(quickAction == null) {
                quickAction = new QuickAction {
                    Href = "popup:Widgets/Details/QuickEditRelease?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }

            return quickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected) {
            // Delegates with the fixed type name "Release" along with the selected tab.
            return _tabBarViewModelBuilder.Build("Release", oidToken, selected);
        }
    }
}
