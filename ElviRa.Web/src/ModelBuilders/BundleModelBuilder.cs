/*
 * Supplies the bundle-specific parts of the hover and summary view models built by the
 * ModelBuilder base class. Relations are delegated to the bundle summary relationship builder. The
 * tab bar is delegated to the tab bar builder under the "bundle" key. The quick action is the
 * read-only one when the base provides it, and otherwise opens the quick-edit bundle popup.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.ModelBuilders {
    public class BundleModelBuilder : ModelBuilder<BundleHoverViewModel, BundleSummaryViewModel>, IBundleModelBuilder {
        private readonly BundleSummaryRelationshipBuilder _bundleSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public BundleModelBuilder(BundleSummaryRelationshipBuilder bundleSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService) : base(database, streamService, memberService, linkService) {
            _bundleSummaryRelationshipBuilder = bundleSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        public override QuickAction QuickAction(string oidToken) {
            var quickAction = QuickActionIfReadOnly(oidToken);
            // A null from QuickActionIfReadOnly means the bundle can be edited, so an edit popup
            // link for this OID token is offered.
            if (quickAction == null) {
                quickAction = new QuickAction {
                    Href = "popup:Widgets/Details/QuickEditBundle?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }

            return quickAction;
        }

        public override object Relations(string oidToken) {
            return _bundleSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected) {
            // "bundle" selects which tab set the builder produces; selected marks the active tab.
            return _tabBarViewModelBuilder.Build("bundle", oidToken, selected);
        }
    }
}
