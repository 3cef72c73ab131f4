/*
 * Builds an IFilterApplicator for each named filter on the iteration-planning, issue-list,
 * load-trend and standup story-board screens. Each factory pairs a resolver from ResolverManager,
 * which is given the caller's IFilterMeta, with a modifier from ModifierManager. Every factory is
 * static, keeps no state, carries an ApplicatorName attribute holding its path, and creates new
 * applicator objects on every call. Most return a DefaultApplicator of one resolver and one
 * modifier. Three build SwitchApplicators that also take a name, ElviRa.Oid.Null.Token and a
 * second modifier, and one of these wraps two switches in a MultiApplicator.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {

		/// <summary>
		/// Epic filter for the standup story board. The attribute path and the first
		/// SwitchApplicator argument are the same literal, so a rename has to change both.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic")]
		internal static IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Epic(IFilterMeta filterMeta) {
			// Epics.Include is passed before ElviRa.Oid.Null.Token and Epics.NotExists after it.
			// The two Team switches in this file use the same argument shape with the Team
			// modifiers.
			return new SwitchApplicator(
				"Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic", 
				ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Epic(filterMeta), 
				ModifierManager.Common.Workitem.Epics.Include(), 
				ElviRa.Oid.Null.Token, 
				ModifierManager.Common.Workitem.Epics.NotExists()
			);
		}

		/// <summary>
		/// Uses the same PrimaryWorkitem EffectiveAssetState modifier as the scheduling-list filter
		/// of that name, but takes its resolver from the standup story-board branch.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/EffectiveAssetState")]
		internal static IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.EffectiveAssetState(filterMeta), 
				ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
			);
		}

		/// <summary>
		/// Status.Include on PrimaryWorkitem is also used by the scheduling-list and task/test-list
		/// Status filters. Each of the three has its own resolver, so their selectable values can
		/// be changed separately.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Status")]
		internal static IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Status(filterMeta), 
				ModifierManager.Common.PrimaryWorkitem.Status.Include()
			);
		}

		/// <summary>
		/// Pairs the shared Closed resolver with the BaseAsset AssetState Exclude modifier.
		/// Thirteen factories in this file build this same pair, each with its own instances, so
		/// editing one path leaves the others as they are.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Default/NotClosed")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// ResolverManager.Default.Context.Scope is shared by many filters here. The modifier alone
		/// decides what the scope is matched against: here it is the issue's own Scope, while the
		/// Owner/Scope filters below use Member.WorksOn.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Issue.Scope.Include()
			);
		}

		/// <summary>
		/// Owner resolver comes from the issue-list branch of ResolverManager, while the modifier
		/// is the common Issue Owner include.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Owner")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.IssueList.Filter.Owner(filterMeta), 
				ModifierManager.Common.Issue.Owner.Include()
			);
		}

		/// <summary>
		/// This nested path under Owner uses the same Closed and Exclude pair as the list's
		/// NotClosed default.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Same Context.Scope resolver as the list's Scope filter, but with Member.WorksOn instead
		/// of an Issue modifier. The scheduling-list and task/test-list Owner/Scope filters use
		/// this exact pair.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Member.WorksOn.Include()
			);
		}

		/// <summary>
		/// Takes its resolver from Planning.TeamCommon rather than an issue-list resolver. The
		/// task/test-list Team filter and the second switch of the content-list Team filter call
		/// the same TeamCommon resolver.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Team")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), 
				ModifierManager.Common.Issue.Team.Include()
			);
		}

		/// <summary>
		/// AssetState.CheckClosed and AssetType.Clear.Include are the only chained modifier
		/// factories in this file that take arguments, and CheckClosed is the one given filterMeta.
		/// The same CheckClosed call appears in every Inactive filter below, each with its own
		/// resolver.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/IssueList/Filter/Inactive")]
		internal static IFilterApplicator Planning_IterationCommon_IssueList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.IssueList.Filter.Inactive(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
			);
		}

		/// <summary>
		/// Context.Scope resolver combined with a modifier from the MemberLoadTrend branch of
		/// ModifierManager instead of a Common one.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/MemberLoadTrend/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationCommon_MemberLoadTrend_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Planning.IterationCommon.MemberLoadTrend.Filter.Scope()
			);
		}

		/// <summary>
		/// Resolver and modifier both come from the MemberLoadTrend branch, and the modifier
		/// factory takes no filterMeta.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/MemberLoadTrend/Filter/Member")]
		internal static IFilterApplicator Planning_IterationCommon_MemberLoadTrend_Filter_Member(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.Member(filterMeta), 
				ModifierManager.Planning.IterationCommon.MemberLoadTrend.Filter.Member()
			);
		}

		/// <summary>
		/// Same shape as the Member filter above, with the Team resolver and Team modifier of the
		/// MemberLoadTrend branch.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/MemberLoadTrend/Filter/Team")]
		internal static IFilterApplicator Planning_IterationCommon_MemberLoadTrend_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.Team(filterMeta), 
				ModifierManager.Planning.IterationCommon.MemberLoadTrend.Filter.Team()
			);
		}

		/// <summary>
		/// The only factory in this file that uses the PrimaryScope resolver instead of Scope. It
		/// pairs it with the MemberGroupLoadTrend Scope modifier.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationCommon_MemberGroupLoadTrend_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.PrimaryScope(filterMeta), 
				ModifierManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.Scope()
			);
		}

		/// <summary>
		/// Resolver and modifier both come from the MemberGroupLoadTrend branch. This pairs with
		/// the PrimaryScope filter above for the same trend.
		/// </summary>
		[ApplicatorName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/MemberGroup")]
		internal static IFilterApplicator Planning_IterationCommon_MemberGroupLoadTrend_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.MemberGroup(filterMeta), 
				ModifierManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.MemberGroup()
			);
		}

		/// <summary>
		/// Combines the multi-value PrimaryWorkitemTypes resolver with
		/// PrimaryWorkitem.AssetType.Include. The task/test-list AssetType default is built from
		/// the same two calls.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Default/AssetType")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Default_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
			);
		}

		/// <summary>
		/// Identical to the issue-list NotClosed default: Closed resolver with AssetState Exclude.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Default/NotClosed")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Swaps the Dead resolver into the same Exclude modifier. The content-list and
		/// task/test-list Dead defaults use this same pair.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Default/NotDead")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Default_NotDead(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// ModifierManager.Common.Context.Scope takes no filterMeta and no chained Include. The
		/// task/test-list Scope filter uses the same modifier.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Default/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Default_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Context.Scope()
			);
		}

		/// <summary>
		/// Timebox resolver is specific to the scheduling list, while the Workitem Timebox include
		/// is shared with the content-list Timebox and task/test-list Iteration filters.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Timebox")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Timebox(filterMeta),
				ModifierManager.Common.Workitem.Timebox.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude again, here nested under the Timebox filter path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Calls the same SchedulingList Filter Inactive resolver as the list-level Inactive filter
		/// further down, with the same CheckClosed modifier.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Timebox/Inactive")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Timebox_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Inactive(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
			);
		}

		/// <summary>
		/// Same switch shape as the Epic filter, using the Workitem Team modifiers and a resolver
		/// from the scheduling-list branch.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Team")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Team(IFilterMeta filterMeta) {
			// The literal passed as the switch's name repeats the attribute path.
			return new SwitchApplicator(
				"Planning/IterationPlanning/SchedulingList/Filter/Team",
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include(),
				ElviRa.Oid.Null.Token,
				ModifierManager.Common.Workitem.Team.NotExists()
			);
		}

		/// <summary>
		/// Nested under the Team filter path, this reuses the Closed and Exclude pair.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Team/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Uses Team.Scopes.Include with the Context.Scope resolver. The content-list Team/Scope
		/// filter builds the same pair.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Team/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Team_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Team.Scopes.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude again, under the Theme path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}
		
		/// <summary>
		/// ChildrenMeAndDown.Include on the Workitem Scope is used here and by the task/test-list
		/// Theme/Scope filter. The content-list Scope default uses plain Workitem.Scope.Include
		/// instead.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude under the Owner path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Member.WorksOn with Context.Scope, the same pair as the issue-list Owner/Scope filter.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Member.WorksOn.Include()
			);
		}

		/// <summary>
		/// Scheduling-list Status resolver with the shared PrimaryWorkitem Status include.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Status")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Status(filterMeta), 
				ModifierManager.Common.PrimaryWorkitem.Status.Include()
			);
		}

		/// <summary>
		/// Same resolver and CheckClosed call as the Timebox/Inactive filter above.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Inactive")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Inactive(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
			);
		}

		/// <summary>
		/// Uses AssetType.Clear.Include, whereas the AssetType default of this list uses plain
		/// AssetType.Include on PrimaryWorkitem.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/AssetType")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.AssetType(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
			);
		}

		/// <summary>
		/// The resolver is the scheduling list's ShowTasksAndTests, but the modifier is
		/// ModifierManager.Null(). The SubQuery/Default path and the Filter/ShowTasksAndTests path
		/// below are built from the same two calls.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/SubQuery/Default/ShowTasksAndTests")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_SubQuery_Default_ShowTasksAndTests(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.ShowTasksAndTests(filterMeta),
				ModifierManager.Null()
			);
		}

		/// <summary>
		/// The sub-query default uses the multi-value TaskTest resolver with the Workitem AssetType
		/// modifier rather than the PrimaryWorkitem one used by the main list.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/SubQuery/Default/AssetType")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_SubQuery_Default_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Include()
			);
		}

		/// <summary>
		/// The resolver comes from the SubQuery branch, and the modifier is
		/// Workitem.AssetType.Clear.Include, mirroring how the main list's AssetType filter uses
		/// Clear on PrimaryWorkitem.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/SubQuery/Filter/AssetType")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_SubQuery_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.SubQuery.Filter.AssetType(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Clear.Include()
			);
		}

		/// <summary>
		/// Its method name begins Planning_SchedulingList_SchedulingList while its attribute path
		/// begins Planning/IterationPlanning/SchedulingList. It builds the same resolver and Null
		/// modifier as the SubQuery/Default ShowTasksAndTests factory.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/ShowTasksAndTests")]
		internal static IFilterApplicator Planning_SchedulingList_SchedulingList_Filter_ShowTasksAndTests(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.ShowTasksAndTests(filterMeta),
				ModifierManager.Null()
			);
		}

		/// <summary>
		/// Scheduling-list EffectiveAssetState resolver with the same PrimaryWorkitem modifier as
		/// the standup story-board filter.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/EffectiveAssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
			);
		}

		/// <summary>
		/// Content-list NotClosed default: Closed and Exclude, as in the other lists.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Default/NotClosed")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Dead resolver with the same Exclude modifier, as in the scheduling-list NotDead default.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Default/NotDead")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Default_NotDead(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Plain Workitem.Scope.Include, not the ChildrenMeAndDown variant used by the Theme/Scope
		/// filters.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Default/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Default_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Workitem.Scope.Include()
			);
		}

		/// <summary>
		/// Content-list Timebox resolver with the shared Workitem Timebox include.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Timebox")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.ContentList.Filter.Timebox(filterMeta), 
				ModifierManager.Common.Workitem.Timebox.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude under the content-list Timebox path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Content-list Inactive resolver with CheckClosed, which is given filterMeta as in every
		/// Inactive filter here.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Timebox/Inactive")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Timebox_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.ContentList.Filter.Inactive(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
			);
		}

		/// <summary>
		/// The only MultiApplicator in this file. It holds two SwitchApplicators with identical
		/// modifiers and null token that differ only in name and resolver.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Team")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Team(IFilterMeta filterMeta) {
			// The outer MultiApplicator and the first switch share the attribute path as their
			// name. The second switch is named Planning/TeamCommon/Filter/Team and uses the
			// TeamCommon resolver, so it keeps a different name from the first.
			return new MultiApplicator(
				"Planning/IterationPlanning/ContentList/Filter/Team",
				new SwitchApplicator(
					"Planning/IterationPlanning/ContentList/Filter/Team",
					ResolverManager.Planning.IterationPlanning.ContentList.Filter.Team(filterMeta),
					ModifierManager.Common.Workitem.Team.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Common.Workitem.Team.NotExists()
				),
				new SwitchApplicator(
					"Planning/TeamCommon/Filter/Team",
					ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
					ModifierManager.Common.Workitem.Team.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Common.Workitem.Team.NotExists()
				)
			);
		}

		/// <summary>
		/// Closed and Exclude under the content-list Team path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Team/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Team.Scopes.Include with Context.Scope, matching the scheduling-list Team/Scope filter.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/ContentList/Filter/Team/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_ContentList_Filter_Team_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Team.Scopes.Include()
			);
		}

		/// <summary>
		/// Same PrimaryWorkitemTypes resolver and PrimaryWorkitem.AssetType.Include as the
		/// scheduling-list AssetType default.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Default/AssetType")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Default_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta), 
				ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude. Only the path name, ClosedAssetState, differs from the NotClosed
		/// defaults of the other lists.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Dead resolver with Exclude, the third list to use this pair.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Default_DeadAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// The resolver comes from IterationCommon.Filter.Iteration, not a task/test-list branch.
		/// It is paired with the Workitem Timebox include used by the Timebox filters.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Iteration")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Iteration(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), 
				ModifierManager.Common.Workitem.Timebox.Include()
			);
		}

		/// <summary>
		/// TeamCommon Team resolver with a plain DefaultApplicator. Unlike the scheduling-list and
		/// content-list Team filters, it has no switch on ElviRa.Oid.Null.Token.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Team")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), 
				ModifierManager.Common.Workitem.Team.Include()
			);
		}

		/// <summary>
		/// Context.Scope resolver with the argumentless Common Context Scope modifier, as in the
		/// scheduling-list Scope default.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Context.Scope()
			);
		}

		/// <summary>
		/// Closed and Exclude under the task/test-list Theme path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// ChildrenMeAndDown scope include, the same pair as the scheduling-list Theme/Scope
		/// filter.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
			);
		}

		/// <summary>
		/// Closed and Exclude under the task/test-list Owner path.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta), 
				ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Member.WorksOn with Context.Scope, the third Owner/Scope filter in this file built this
		/// way.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Member.WorksOn.Include()
			);
		}

		/// <summary>
		/// Task/test-list Status resolver with the shared PrimaryWorkitem Status include, the third
		/// Status filter with its own resolver.
		/// </summary>
		[ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Status")]
		internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Status(filterMeta), 
				ModifierManager.Common.PrimaryWorkitem.Status.Include()
			);
		}

	}
}
