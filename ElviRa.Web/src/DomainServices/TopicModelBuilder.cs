/*
 * Supplies topic-specific parts of the shared detail and hover model building. Topics have no
 * relations panel and no tab bar, so those hooks return null. The quick action is the base
 * read-only action when one applies, otherwise a popup that opens quick edit for the topic; the
 * action menu is hidden in both cases.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Persistence;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    using Models;
    using Models.Details;
    using Models.Hovers;
    using ServiceLocator;

    public class TopicModelBuilder : ModelBuilder<TopicHoverViewModel, TopicSummaryViewModel> {
        public TopicModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService,
            ILinkService linkService)
            : base(database, streamService, memberService, linkService) {
        }

        public override QuickAction QuickAction(string oidToken) {
            // A non-null result means the topic cannot be edited, so that action is used instead
            // of the edit popup.
            var readOnlyQuickAction = QuickActionIfReadOnly(oidToken);
            if (readOnlyQuickAction != null) {
                readOnlyQuickAction.HideActionMenu = true;
                return readOnlyQuickAction;
            }
            
            // The popup link embeds the oid token directly as the oid query parameter.
            return new QuickAction {
                Href = "popup:Widgets/Details/QuickEditChangeSet?oid=" + oidToken,
                TextKey = "Link'Edit",
                HideActionMenu = true
            };
        }

        public override object Relations(string oidToken) {
            return null;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected) {
            return null;
        }
    }
}
