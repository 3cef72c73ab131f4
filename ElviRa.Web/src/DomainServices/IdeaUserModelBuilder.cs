/*
 * Supplies the idea-user parts of the detail view built by ModelBuilder. These are the relations
 * model from IdeaUserRelationshipBuilder, a one-click action that toggles suspension, and a tab
 * bar that adds a voted-on tab and drops history.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    public class IdeaUserModelBuilder : ModelBuilder<IdeaUserHoverViewModel, IdeaUserSummaryViewModel>
    {
        private readonly IdeaUserRelationshipBuilder _ideaUserRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;

        public IdeaUserModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService, IdeaUserRelationshipBuilder ideaUserRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, ILinkService linkService)
            : base(database, streamService, memberService, linkService)
        {
            _ideaUserRelationshipBuilder = ideaUserRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _ideaUserRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // Deleted users are included, so the toggle is still offered when the user's record is
            // marked deleted.
            var ideaModel = Database.FindByIdIncludingDeleted<IdeaUserSummaryViewModel>(oidToken);
            var markAsSuspendedAction = new QuickAction
            {
                Href = "operation:IdeaUser.MarkAsSuspended",
                TextKey = "Link'Mark As Suspended",
            };
            var markAsEnabledAction = new QuickAction
            {
                Href = "operation:IdeaUser.MarkAsEnabled",
                TextKey = "Link'Mark As Enabled",
            };
            // The action offered is the opposite of the current state: a suspended user gets Mark
            // As Enabled, and any other user gets Mark As Suspended. Only the chosen action has
            // HideActionMenu set.
            var ret = ideaModel.IsSuspended ? markAsEnabledAction : markAsSuspendedAction;
            ret.HideActionMenu = true;
            return ret;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // The tab bar is built under the ideauser key, with the selected tab passed through.
            return _tabBarViewModelBuilder
                .WithTab("Label'Details'IdeasVotedOn", "VotedOn", true)
                .RemoveHistory()
                .Build("ideauser", oidToken, selected);
        }
    }
}
