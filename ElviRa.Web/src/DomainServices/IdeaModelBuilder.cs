/*
 * Builds the details-page models for ideas and member groups on top of the shared ModelBuilder
 * base. Each model builder passes Relations to a companion relationship builder, which wraps
 * counts in RelationViewModel entries. Each model builder also supplies its own quick action and
 * tab bar. Ideas pick their quick action from the member's rights and the idea's state. Member
 * groups use the base read-only check and fall back to an edit popup.
 */
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using static ElviRa.Web.Security;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
	public class IdeaModelBuilder : ModelBuilder<IdeaHoverViewModel, IdeaSummaryViewModel>, IModelBuilder
	{
		private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
		private readonly IdeaSummaryRelationshipBuilder _ideaSummaryRelationshipBuilder;
		private readonly IContextManager _contextManager;
		private readonly ISecurityProvider _security;

		public IdeaModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService, TabBarViewModelBuilder tabBarViewModelBuilder, IdeaSummaryRelationshipBuilder ideaSummaryRelationshipBuilder, IContextManager contextManager, ISecurityProvider security, ILinkService linkService)
			: base(database, streamService, memberService, linkService)
		{
			_tabBarViewModelBuilder = tabBarViewModelBuilder;
			_ideaSummaryRelationshipBuilder = ideaSummaryRelationshipBuilder;
			_contextManager = contextManager;
			_security = security;
		}

		public override object Relations(string oidToken)
		{
			return _ideaSummaryRelationshipBuilder.Create(oidToken);
		}

		public override QuickAction QuickAction(string oidToken)
		{
			// True when the member has EditStories in at least one visible scope. With no visible
			// scopes it is false.
			bool canGenerateStory = _contextManager.VisibleScopes.Any(scope => _security.HasRight("EditStories", scope));
			// The lookup includes deleted ideas, so a deleted idea still gets a quick action
			// decision.
			var model = Database.FindByIdIncludingDeleted<IdeaSummaryViewModel>(oidToken);

			var ideaIsInactive = model.IsInactive;
			var canMarkAppropriate = model.CanMarkAppropriate;
			var generateStoryLink = new QuickAction
			{
				Href = "popup:Gadgets/Ideas/IdeaList/Controls/AddStory?oid=" + oidToken,
				TextKey = "Link'Generate Story"
			};
			var markAsAsAppropriate = new QuickAction
			{
				Href = "operation:Idea.MarkAppropriate",
				TextKey = "Link'Mark As Appropriate"
			};

			// Active ideas offer Generate Story when the member may edit stories. Inactive ideas
			// offer Mark As Appropriate when the model allows it. For example, an inactive idea
			// with CanMarkAppropriate false gets the null action even when canGenerateStory is
			// true.
			if (!ideaIsInactive && canGenerateStory)
			{
				return generateStoryLink;
			}
			if (ideaIsInactive && canMarkAppropriate)
			{
				return markAsAsAppropriate;
			}
			// Every other case returns the shared null action object, not a null reference.
			return Models.QuickAction.NullQuickAction;
		}

		public override TabBarViewModel TabBar(string oidToken, string selected)
		{
			// Ideas add only the voters tab, which is always shown.
			return _tabBarViewModelBuilder.WithTab("Label'Details'UsersVotedFor", "VotersTab", true).Build("idea", oidToken, selected);
		}
	}

	public class IdeaSummaryRelationshipBuilder
	{
		private readonly IDatabase _database;

		public IdeaSummaryRelationshipBuilder(IDatabase database)
		{
			_database = database;
		}

		public IdeaRelationsViewModel Create(string oidToken)
		{
			// Counts come from IdeaRelationCounts, not from a direct database lookup in this
			// method.
			var counts = IdeaRelationCounts(oidToken);
			// Visibility is judged with the global ambit rather than the idea's own scope. Stories
			// are always shown, while Epics and Requests follow their asset type's visibility.
			var ambit = Ambit.Global;

			return new IdeaRelationsViewModel
			{
				Stories = new RelationViewModel
				{
					Name = "Stories",
					Label = "Stories",
					GridProfilePath = "/Gadgets/Ideas/IdeaRelationships/IdeaStoriesList",
					IsVisible = true,
					Count = counts.StoriesCount
				},
				Epics = new RelationViewModel
				{
					Name = "Epics",
					Label = "Epics",
					GridProfilePath = "/Gadgets/Ideas/IdeaRelationships/IdeaEpicsList",
					IsVisible = Helper.ToAssetType("Epic").IsVisible(ambit),
					Count = counts.EpicsCount
				},
				Requests = new RelationViewModel
				{
					Name = "Requests",
					Label = "Requests",
					GridProfilePath = "/Gadgets/Ideas/IdeaRelationships/IdeaRequestsList",
					IsVisible = Helper.ToAssetType("Request").IsVisible(ambit),
					Count = counts.RequestsCount
				}
			};
		}

		public IdeaCounts IdeaRelationCounts(string oidToken)
		{
			return new IdeaCounts();
		}
	}

	public class MemberGroupModelBuilder : ModelBuilder<MemberGroupHoverViewModel, MemberGroupSummaryViewModel>
	{
		private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
		private readonly MemberGroupSummaryRelationshipBuilder _memberGroupSummaryRelationshipBuilder;

		public MemberGroupModelBuilder(TabBarViewModelBuilder tabBarViewModelBuilder, MemberGroupSummaryRelationshipBuilder memberGroupSummaryRelationshipBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService)
			: base(database, streamService, memberService, linkService)
		{
			_tabBarViewModelBuilder = tabBarViewModelBuilder;
			_memberGroupSummaryRelationshipBuilder = memberGroupSummaryRelationshipBuilder;
		}

		public override object Relations(string oidToken)
		{
			return _memberGroupSummaryRelationshipBuilder.Create(oidToken);
		}

		public override QuickAction QuickAction(string oidToken)
		{
			// The base read-only action comes first. Otherwise the edit popup receives the token
			// as AssetContext.
			var quickAction = QuickActionIfReadOnly(oidToken);
			if (null == quickAction)
			{
				quickAction = new QuickAction
				{
					Href = "popup:Gadgets/Admin/Members/MemberGroups/Controls/EditMemberLabel?AssetContext=" + oidToken,
					TextKey = "Link'Edit"
				};
			}
			return quickAction;
		}

		public override TabBarViewModel TabBar(string oidToken, string selected)
		{
			// No tabs are added before Build.
			return _tabBarViewModelBuilder.Build("membergroup", oidToken, selected);
		}
	}

	public class MemberGroupSummaryRelationshipBuilder
	{
		private readonly IDatabase _database;

		public MemberGroupSummaryRelationshipBuilder(IDatabase database)
		{
			_database = database;
		}

		public MemberGroupRelationsViewModel Create(string oidToken)
		{
			// The only relation is the group's assigned members. Its visibility follows
			// MemberLabel.Members under the global ambit.
			var counts = MemberGroupRelationCounts(oidToken);
			var ambit = Ambit.Global;

			return new MemberGroupRelationsViewModel
			{
				AssignedMembers = new RelationViewModel
				{
					Name = "AssignedMembers",
					Label = "AttributeDefinition'Members'MemberLabel",
					GridProfilePath = "/Widgets/MVRs/MemberLabelMVR/MemberLabelMembers",
					IsVisible = Helper.ToAttributeDefinition("MemberLabel.Members").IsVisible(ambit),
					Count = counts.AssignedMembers
				}
			};
		}

		public MemberGroupCounts MemberGroupRelationCounts(string oidToken)
		{
			// Found even when the member group is deleted.
			return _database.FindByIdIncludingDeleted<MemberGroupCounts>(oidToken);
		}
	}
}
