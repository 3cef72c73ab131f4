/*
 * Builds named filter applicators for team-room boards, iteration closing, reports and several
 * assignment dialogs; each static method takes the filter's metadata and returns a newly
 * constructed applicator. A DefaultApplicator pairs a ResolverManager resolver with a
 * ModifierManager modifier. A SwitchApplicator pairs a resolver with an Include modifier, then
 * passes Oid.Null.Token with a NotExists modifier. A MultiApplicator groups other applicators
 * under a name, reusing the Common_ helpers and other ApplicatorManager methods and passing the
 * same filterMeta to each. Each method carries an ApplicatorName attribute, and the name given to
 * every MultiApplicator and SwitchApplicator here repeats that attribute string.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// Groups the shared not-dead asset-state filter with the retrospective context filter; the
		/// literal passed to MultiApplicator repeats the attribute string, so renaming one without
		/// the other leaves them different.
		/// </summary>
		[ApplicatorName("TeamMVR/Retrospectives/Defaults")]
		internal static IFilterApplicator TeamMVR_Retrospectives_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("TeamMVR/Retrospectives/Defaults",
				Common_BaseAsset_AssetState_NotDead(filterMeta),
				TeamMVR_Retrospectives_Context(filterMeta));
		}

		/// <summary>
		/// Same shape as the retrospective defaults: the not-dead state filter first, then the
		/// issue-specific context filter.
		/// </summary>
		[ApplicatorName("TeamMVR/Issues/Defaults")]
		internal static IFilterApplicator TeamMVR_Issues_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("TeamMVR/Issues/Defaults",
				Common_BaseAsset_AssetState_NotDead(filterMeta),
				TeamMVR_Issues_Context(filterMeta));
		}

		/// <summary>
		/// Regression tests follow the same two-part pattern with their own context filter.
		/// </summary>
		[ApplicatorName("TeamMVR/RegressionTests/Defaults")]
		internal static IFilterApplicator TeamMVR_RegressionTests_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("TeamMVR/RegressionTests/Defaults",
				Common_BaseAsset_AssetState_NotDead(filterMeta),
				TeamMVR_RegressionTests_Context(filterMeta));
		}

		/// <summary>
		/// Five children: two asset-state filters (not dead, not closed), two exclusions keyed to
		/// the asset context (workitems already linked through AffectedByDefects, and the context
		/// asset's own ID), and an asset-type filter specific to this dialog.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Defaults")]
		internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("DefectMVR/AffectedPrimaryWorkitems/Assign/Defaults",
				Common_BaseAsset_AssetState_NotDead(filterMeta), 
				Common_BaseAsset_AssetState_NotClosed(filterMeta), 
				Common_PrimaryWorkitem_AffectedByDefects_Exclude_AssetContext(filterMeta), 
				Common_BaseAsset_ID_Exclude_AssetContext(filterMeta), 
				DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_AssetType(filterMeta));
		}

		/// <summary>
		/// Groups four filters for the same dialog (scope, timebox, theme and include-closed), each
		/// built by its own method and each given the same filterMeta.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters")]
		internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters(IFilterMeta filterMeta) {
			return new MultiApplicator("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters",
				DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Scope(filterMeta),
				DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Timebox(filterMeta),
				DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Theme(filterMeta),
				DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_IncludeClosed(filterMeta)
			);
		}

		/// <summary>
		/// Feeds the dialog's IncludeClosed resolver into CheckClosed; like the ShowBlocked
		/// modifier further down, CheckClosed is handed filterMeta, while most modifiers in this
		/// class are built without arguments.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/IncludeClosed")]
		internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_IncludeClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		/// <summary>
		/// Counterpart of the AffectedPrimaryWorkitems defaults: excludes assets already linked
		/// through AffectedPrimaryWorkitems and the context asset's own ID, has no asset-type
		/// child, and lists the two state filters in the opposite order.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedByDefects/Assign/Defaults")]
		internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("DefectMVR/AffectedByDefects/Assign/Defaults",
				Common_BaseAsset_AssetState_NotClosed(filterMeta), 
				Common_BaseAsset_AssetState_NotDead(filterMeta), 
				Common_Defect_AffectedPrimaryWorkitems_Exclude_AssetContext(filterMeta), 
				Common_BaseAsset_ID_Exclude_AssetContext(filterMeta));
		}

		/// <summary>
		/// Same four filter slots as the AffectedPrimaryWorkitems variant, built from the
		/// AffectedByDefects methods.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedByDefects/Assign/Filters")]
		internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_Filters(IFilterMeta filterMeta) {
			return new MultiApplicator("DefectMVR/AffectedByDefects/Assign/Filters",
				DefectMVR_AffectedByDefects_Assign_Filters_Scope(filterMeta),
				DefectMVR_AffectedByDefects_Assign_Filters_Timebox(filterMeta),
				DefectMVR_AffectedByDefects_Assign_Filters_Theme(filterMeta),
				DefectMVR_AffectedByDefects_Assign_Filters_IncludeClosed(filterMeta)
			);
		}

		/// <summary>
		/// Combines a parent exclusion and a ParentMeAndUp scope inclusion, both keyed to the asset
		/// context, with the not-closed filter; unlike the defect dialogs, no not-dead child is
		/// added.
		/// </summary>
		[ApplicatorName("ThemeMVR/TestSets/Assign/Defaults")]
		internal static IFilterApplicator ThemeMVR_TestSets_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("ThemeMVR/TestSets/Assign/Defaults",
				Common_Workitem_Parent_Exclude_AssetContext(filterMeta),
				Common_Workitem_Scope_ParentMeAndUp_Workitems_Include_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Excludes members already linked to the context through Member.Scopes and adds the
		/// not-closed filter; the ScopeBuildProjects and MemberLabel defaults below use the same
		/// two-part pattern.
		/// </summary>
		[ApplicatorName("ScopeMVR/Members/Assign/Defaults")]
		internal static IFilterApplicator ScopeMVR_Members_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("ScopeMVR/Members/Assign/Defaults",
				Common_Member_Scopes_Exclude_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Same pattern as the members defaults, with the exclusion taken over BuildProject.Scopes.
		/// </summary>
		[ApplicatorName("ScopeMVR/ScopeBuildProjects/Assign/Defaults")]
		internal static IFilterApplicator ScopeMVR_ScopeBuildProjects_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("ScopeMVR/ScopeBuildProjects/Assign/Defaults",
				Common_BuildProject_Scopes_Exclude_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Same pattern again, excluding through Member.MemberLabels.
		/// </summary>
		[ApplicatorName("MemberLabelMVR/Members/Assign/Defaults")]
		internal static IFilterApplicator MemberLabelMVR_Members_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("MemberLabelMVR/Members/Assign/Defaults",
				Common_Member_MemberLabels_Exclude_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Three children: an asset-type default, exclusion of workitems already linked to the
		/// context through Goals, and the not-closed filter.
		/// </summary>
		[ApplicatorName("GoalMVR/Workitems/Assign/Defaults")]
		internal static IFilterApplicator GoalMVR_Workitems_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("GoalMVR/Workitems/Assign/Defaults",
				GoalMVR_Workitems_Assign_Default_AssetType(filterMeta),
				Common_Workitem_Goals_Exclude_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Differs from the general goal workitem defaults only in its asset-type child; the Goals
		/// exclusion and not-closed filter are the same methods.
		/// </summary>
		[ApplicatorName("GoalMVR/Workitems/EpicsAndPrimaryWorkitems/Assign/Defaults")]
		internal static IFilterApplicator GoalMVR_Workitems_EpicsAndPrimaryWorkitems_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("GoalMVR/Workitems/EpicsAndPrimaryWorkitems/Assign/Defaults",
				GoalMVR_Workitems_EpicsAndPrimaryWorkitems_Assign_Default_AssetType(filterMeta),
				Common_Workitem_Goals_Exclude_AssetContext(filterMeta),
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Combines a timebox schedule inclusion keyed to the schedule context with this bucket's
		/// own ID and state filters.
		/// </summary>
		[ApplicatorName("CloseIterationBucket/NextIteration")]
		internal static IFilterApplicator CloseIterationBucket_NextIteration(IFilterMeta filterMeta) {
			return new MultiApplicator("CloseIterationBucket/NextIteration",
				Common_Timebox_Schedule_Include_ScheduleContext(filterMeta),
				CloseIterationBucket_NextIteration_ID(filterMeta),
				CloseIterationBucket_NextIteration_State(filterMeta)
			);
		}

		/// <summary>
		/// A single-child MultiApplicator; wrapping it still gives the child the
		/// CloseIterationBucket/CurrentIteration name.
		/// </summary>
		[ApplicatorName("CloseIterationBucket/CurrentIteration")]
		internal static IFilterApplicator CloseIterationBucket_CurrentIteration(IFilterMeta filterMeta) {
			return new MultiApplicator("CloseIterationBucket/CurrentIteration",
				CloseIterationBucket_CurrentIteration_ID(filterMeta)
			);
		}

		/// <summary>
		/// Pairs the backlog's ShowUnestimatedOnly resolver with Workitem.Estimate.NotExists.
		/// </summary>
		[ApplicatorName("TeamRoom/Backlog/Filter/ShowUnestimatedOnly")]
		internal static IFilterApplicator TeamRoom_Backlog_Filter_ShowUnestimatedOnly(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Backlog.Filter.ShowUnestimatedOnly(filterMeta), ModifierManager.Common.Workitem.Estimate.NotExists(filterMeta));
		}

		/// <summary>
		/// Team-room twin of CloseIterationBucket/NextIteration: the schedule inclusion and the
		/// State child are the same methods, and only the ID child comes from a TeamRoom_ variant.
		/// </summary>
		[ApplicatorName("TeamRoomCloseIterationBucket/NextIteration")]
		internal static IFilterApplicator TeamRoomCloseIterationBucket_NextIteration(IFilterMeta filterMeta) {
			return new MultiApplicator("TeamRoomCloseIterationBucket/NextIteration",
				Common_Timebox_Schedule_Include_ScheduleContext(filterMeta),
				TeamRoom_CloseIterationBucket_NextIteration_ID(filterMeta),
				CloseIterationBucket_NextIteration_State(filterMeta)
			);
		}

		/// <summary>
		/// Team-room twin of the CurrentIteration bucket, again with only the ID child swapped.
		/// </summary>
		[ApplicatorName("TeamRoomCloseIterationBucket/CurrentIteration")]
		internal static IFilterApplicator TeamRoomCloseIterationBucket_CurrentIteration(IFilterMeta filterMeta) {
			return new MultiApplicator("TeamRoomCloseIterationBucket/CurrentIteration",
				TeamRoom_CloseIterationBucket_CurrentIteration_ID(filterMeta)
			);
		}

		/// <summary>
		/// Holds just the not-closed filter, still wrapped as a named MultiApplicator.
		/// </summary>
		[ApplicatorName("ScopeSchedule/Assign/Defaults")]
		internal static IFilterApplicator ScopeSchedule_Assign_Defaults(IFilterMeta filterMeta) {
			return new MultiApplicator("ScopeSchedule/Assign/Defaults",
				Common_BaseAsset_AssetState_NotClosed(filterMeta)
			);
		}

		/// <summary>
		/// Reads the scope from the default context resolver and applies it through Context.Scope,
		/// whereas the burndown and estimate-trend reports below feed the same resolver into
		/// Workitem.Scope.Include.
		/// </summary>
		[ApplicatorName("TotalByDateVelocity/Team/Scope")]
		internal static IFilterApplicator TotalByDateVelocity_Team_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Context.Scope());
		}

		/// <summary>
		/// Built identically to Reports/EstimateTrend/Graph/Scope; a change to one does not carry
		/// over to the other.
		/// </summary>
		[ApplicatorName("Reports/Burndown/Graph/Scope")]
		internal static IFilterApplicator Reports_Burndown_Graph_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorName("Reports/EstimateTrend/Graph/Scope")]
		internal static IFilterApplicator Reports_EstimateTrend_Graph_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
		}

		/// <summary>
		/// The team-room context applicators take their value from ResolverManager.TeamRoom, not
		/// ResolverManager.Default, and apply it through the matching Context modifier: Scope,
		/// Iteration, Release, Team and TeamRoom.
		/// </summary>
		[ApplicatorName("TeamRoom/Scope")]
		internal static IFilterApplicator TeamRoom_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Scope(filterMeta), ModifierManager.Common.Context.Scope());
		}

		[ApplicatorName("TeamRoom/Iteration")]
		internal static IFilterApplicator TeamRoom_Iteration(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Iteration(filterMeta), ModifierManager.Common.Context.Iteration());
		}

		[ApplicatorName("TeamRoom/Release")]
		internal static IFilterApplicator TeamRoom_Release(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Release(filterMeta), ModifierManager.Common.Context.Release());
		}

		[ApplicatorName("TeamRoom/Team")]
		internal static IFilterApplicator TeamRoom_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Team(filterMeta), ModifierManager.Common.Context.Team());
		}

		/// <summary>
		/// The attribute string is TeamRoom/Context although the method is named TeamRoom_TeamRoom;
		/// it pairs the TeamRoom.Context resolver with Context.TeamRoom.
		/// </summary>
		[ApplicatorName("TeamRoom/Context")]
		internal static IFilterApplicator TeamRoom_TeamRoom(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Context(filterMeta), ModifierManager.Common.Context.TeamRoom());
		}

		/// <summary>
		/// Pairs the team room's schedule resolver with Timebox.Schedule.Include rather than a
		/// Context modifier.
		/// </summary>
		[ApplicatorName("TeamRoom/ScheduleContext")]
		internal static IFilterApplicator TeamRoom_ScheduleContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Schedule(filterMeta), ModifierManager.Common.Timebox.Schedule.Include());
		}

		/// <summary>
		/// Reuses CheckClosed with filterMeta, the modifier of the include-closed filters, here fed
		/// by the remove-member Inactive resolver.
		/// </summary>
		[ApplicatorName("TeamRoom/RemoveMember/Filter/Inactive")]
		internal static IFilterApplicator TeamRoom_RemoveMember_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.RemoveMember.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		/// <summary>
		/// The add- and remove-member dialogs each have MemberGroup and Project filters; both
		/// directions use the same modifiers, MemberLabels.Include and Scopes.Include, and differ
		/// only in resolver.
		/// </summary>
		[ApplicatorName("TeamRoom/RemoveMember/Filter/MemberGroup")]
		internal static IFilterApplicator TeamRoom_RemoveMember_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.RemoveMember.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
		}

		[ApplicatorName("TeamRoom/AddMember/Filter/MemberGroup")]
		internal static IFilterApplicator TeamRoom_AddMember_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.AddMember.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
		}

		[ApplicatorName("TeamRoom/AddMember/Filter/Project")]
		internal static IFilterApplicator TeamRoom_AddMember_Filter_Project(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.AddMember.Filter.Project(filterMeta), ModifierManager.Common.Member.Scopes.Include());
		}

		[ApplicatorName("TeamRoom/RemoveMember/Filter/Project")]
		internal static IFilterApplicator TeamRoom_RemoveMember_Filter_Project(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.RemoveMember.Filter.Project(filterMeta), ModifierManager.Common.Member.Scopes.Include());
		}

		/// <summary>
		/// Scope, iteration and team come from the TeamRoom resolvers but go through Workitem
		/// modifiers, unlike TeamRoom/Scope, TeamRoom/Iteration and TeamRoom/Team above, which use
		/// Context modifiers.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationBurndown/Graph/Scope")]
		internal static IFilterApplicator TeamRoom_IterationBurndown_Graph_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorName("TeamRoom/IterationBurndown/Graph/Timebox")]
		internal static IFilterApplicator TeamRoom_IterationBurndown_Graph_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
		}

		[ApplicatorName("TeamRoom/IterationBurndown/Graph/Team")]
		internal static IFilterApplicator TeamRoom_IterationBurndown_Graph_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
		}

		/// <summary>
		/// Excludes the asset state returned by the Closed resolver;
		/// TeamRoom/StoryBoard/Filter/Theme/AssetState and the IterationPlanningBoard
		/// ClosedAssetState applicator are built the same way.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Default/ClosedAssetState")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Same construction with the Dead resolver; the IterationPlanningBoard NotDead applicator
		/// matches it.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Default/NotDead")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Default_NotDead(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// AssetType and HighlightOwner use Clear.Include modifiers, while ThresholdExceeded uses a
		/// plain Clear.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/AssetType")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}

		[ApplicatorName("TeamRoom/StoryBoard/Filter/HighlightOwner")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_HighlightOwner(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.HighlightOwner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include());
		}

		[ApplicatorName("TeamRoom/StoryBoard/Filter/ThresholdExceeded")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_ThresholdExceeded(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.ThresholdExceeded(filterMeta), ModifierManager.Common.ThresholdExceeded.Clear());
		}

		/// <summary>
		/// Takes the selected team-room participant rather than a story-board resolver, so the
		/// IterationPlanningBoard ShowOwner filter reads the same value. The SwitchApplicator gets
		/// Owners.Include next to the resolver and Oid.Null.Token next to Owners.NotExists; both
		/// modifiers come from ModifierManager.PrimaryWorkitem, not ModifierManager.Common.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/ShowOwner")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
			return new SwitchApplicator("TeamRoom/StoryBoard/Filter/ShowOwner",
				ResolverManager.TeamRoom.SelectedParticipant(filterMeta), ModifierManager.PrimaryWorkitem.Owners.Include(), Oid.Null.Token,
				ModifierManager.PrimaryWorkitem.Owners.NotExists());
		}

		/// <summary>
		/// The resolver sits under StoryBoard.More rather than StoryBoard.Filter, unlike the other
		/// story-board filters.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/Priority")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Priority(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.More.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
		}

		/// <summary>
		/// Same CheckClosed modifier as the dialog include-closed filters, fed by the story board's
		/// own resolver.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/IncludeClosed")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_IncludeClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		/// <summary>
		/// ShowPrimaryWorkitem is one of the few modifiers here that is handed filterMeta.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/ShowBlocked")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_ShowBlocked(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.ShowBlocked(filterMeta), ModifierManager.Common.PrimaryWorkitem.Blocked.ShowPrimaryWorkitem(filterMeta));
		}

		/// <summary>
		/// Same SwitchApplicator layout as ShowOwner: Theme.Include with the resolver,
		/// Oid.Null.Token with Theme.NotExists.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/Theme")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Theme(IFilterMeta filterMeta) {
			return new SwitchApplicator("TeamRoom/StoryBoard/Filter/Theme",
				ResolverManager.TeamRoom.StoryBoard.Filter.Theme(filterMeta), ModifierManager.Common.PrimaryWorkitem.Theme.Include(), Oid.Null.Token,
				ModifierManager.Common.PrimaryWorkitem.Theme.NotExists());
		}

		/// <summary>
		/// Though named under Theme, the construction matches the StoryBoard ClosedAssetState
		/// default exactly.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/Theme/AssetState")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Uses the ChildrenMeAndDown scope inclusion, whereas the theme test-set defaults use a
		/// ParentMeAndUp helper.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/Theme/Scope")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		/// <summary>
		/// Epic follows the same Include, null-token, NotExists switch layout, with Workitem.Epics
		/// modifiers.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/Epic")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Epic(IFilterMeta filterMeta) {
			return new SwitchApplicator("TeamRoom/StoryBoard/Filter/Epic",
				ResolverManager.TeamRoom.StoryBoard.Filter.Epic(filterMeta), ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
				ModifierManager.Common.Workitem.Epics.NotExists());
		}

		/// <summary>
		/// EffectiveAssetState and Status are plain resolver-plus-Include pairs on PrimaryWorkitem.
		/// </summary>
		[ApplicatorName("TeamRoom/StoryBoard/Filter/EffectiveAssetState")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
		}

		[ApplicatorName("TeamRoom/StoryBoard/Filter/Status")]
		internal static IFilterApplicator TeamRoom_StoryBoard_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.StoryBoard.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		/// <summary>
		/// The IterationPlanningBoard applicators repeat the StoryBoard ones: ClosedAssetState and
		/// NotDead are built identically, AssetType differs only in its resolver, and ShowOwner
		/// shares the selected-participant resolver.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Default/ClosedAssetState")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Default/NotDead")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Default_NotDead(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/AssetType")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.TeamRoom.IterationPlanningBoard.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}

		/// <summary>
		/// Only the name string differs from the StoryBoard ShowOwner applicator.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/ShowOwner")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
			return new SwitchApplicator("TeamRoom/IterationPlanningBoard/Filter/ShowOwner",
				ResolverManager.TeamRoom.SelectedParticipant(filterMeta), ModifierManager.PrimaryWorkitem.Owners.Include(), Oid.Null.Token,
				ModifierManager.PrimaryWorkitem.Owners.NotExists());
		}
	}
}
