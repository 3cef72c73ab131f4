/*
 * Builds named filter applicators for report list pages and for admin project, role, member, team
 * and application pages. Each factory method takes an IFilterMeta, gets a resolver built from it
 * through ResolverManager, pairs that resolver with a modifier from ModifierManager, and returns
 * the pair as an IFilterApplicator. The ApplicatorName attribute on each method gives the
 * slash-separated key for that applicator. Most methods return one DefaultApplicator. The
 * permitted-application entries return a MultiApplicator that bundles one applicator for
 * Application and one for Grant under a set name. No state is shared between calls, and each call
 * constructs new applicator objects.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// Pairs the shared context-scope resolver with the Workitem ChildrenMeAndDown scope
		/// modifier. The Reports/RoadMap/ThemeFilter/ScopeContext entry builds an identical pair
		/// under its own key, so editing this method leaves that one unchanged.
		/// </summary>
		[ApplicatorName("Reports/Lists/ThemeList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_ThemeList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}
		/// <summary>
		/// Closed filters pair a list-specific resolver with CheckClosed. Unlike Exclude and
		/// Include, CheckClosed is also handed filterMeta directly, so the modifier receives the
		/// filter metadata as well as whatever the resolver produces.
		/// </summary>
		[ApplicatorName("Reports/Lists/ThemeList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_ThemeList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.ThemeList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Most default entries in this class build this same pair: the default closed-state
		/// resolver and the BaseAsset AssetState Exclude modifier. Each method constructs its own
		/// instance, so a change to one page's default belongs in that page's method only. The
		/// EffortList default is the exception.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Default/NotClosed")]
		internal static IFilterApplicator Reports_Lists_IssueList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The context-scope resolver is shared by every Scope key here. What varies is the
		/// modifier: Issue, Request, Actual, BaseAsset.ID, Member.WorksOn, Team.Scopes or Workitem,
		/// chosen by the asset type the list shows.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Issue.Scope.Include());
		}
		/// <summary>
		/// Uses the IssueList-specific owner resolver, not a default one, with the Issue Owner
		/// Include modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Owner")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IssueList.Filter.Owner(filterMeta),
				ModifierManager.Common.Issue.Owner.Include());
		}
		/// <summary>
		/// The Owner/AssetState and Team/AssetState sub-keys reuse the default closed-state and
		/// Exclude pair under their own paths.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Unlike IssueList/Filter/Scope, the modifier here is Member.WorksOn. The same context
		/// scope value is therefore applied through a member relation rather than an issue
		/// attribute.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Owner/Scope")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Member.WorksOn.Include());
		}
		/// <summary>
		/// Team filter: the IssueList-specific team resolver paired with the Issue Team Include
		/// modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IssueList.Filter.Team(filterMeta),
				ModifierManager.Common.Issue.Team.Include());
		}
		[ApplicatorName("Reports/Lists/IssueList/Filter/Team/AssetState")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Context scope again, this time applied through the Team Scopes relation.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Team/Scope")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Team_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Team.Scopes.Include());
		}
		/// <summary>
		/// Builds exactly the same resolver and modifier as the IssueList/Filter/Closed key below.
		/// The two keys stay separate entries, so changing one does not change the other.
		/// </summary>
		[ApplicatorName("Reports/Lists/IssueList/Filter/Team/Closed")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Team_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IssueList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		[ApplicatorName("Reports/Lists/IssueList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_IssueList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IssueList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Request list default: the closed-state resolver with Exclude, despite the
		/// ClosedAssetState wording of the key.
		/// </summary>
		[ApplicatorName("Reports/Lists/RequestList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_RequestList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Context scope applied through the Request Scope modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/RequestList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_RequestList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Request.Scope.Include());
		}
		/// <summary>
		/// Request owner: a RequestList-specific resolver with the Request Owner Include modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/RequestList/Filter/Owner")]
		internal static IFilterApplicator Reports_Lists_RequestList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.RequestList.Filter.Owner(filterMeta),
				ModifierManager.Common.Request.Owner.Include());
		}
		/// <summary>
		/// Request closed filter: a RequestList-specific closed resolver with CheckClosed, which
		/// receives filterMeta.
		/// </summary>
		[ApplicatorName("Reports/Lists/RequestList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_RequestList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.RequestList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Member list default: the same closed-state and Exclude pair as the other list defaults.
		/// </summary>
		[ApplicatorName("Reports/Lists/MemberList/Default/AssetState")]
		internal static IFilterApplicator Reports_Lists_MemberList_Default_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Scope owner: a ScopeList-specific resolver with the Scope Owner Include modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/ScopeList/Filter/Owner")]
		internal static IFilterApplicator Reports_Lists_ScopeList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.ScopeList.Filter.Owner(filterMeta),
				ModifierManager.Common.Scope.Owner.Include());
		}
		/// <summary>
		/// The context scope value is matched against BaseAsset.ID, the asset's own identifier,
		/// instead of a scope attribute of a child asset.
		/// </summary>
		[ApplicatorName("Reports/Lists/ScopeList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_ScopeList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.BaseAsset.ID.Include());
		}
		/// <summary>
		/// Iteration list default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Reports/Lists/IterationList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_IterationList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The resolver path has no Filter segment
		/// (ResolverManager.Reports.Lists.IterationList.Owner), although the attribute key does.
		/// The modifier comes from Timebox rather than a list-specific group.
		/// </summary>
		[ApplicatorName("Reports/Lists/IterationList/Filter/Owner")]
		internal static IFilterApplicator Reports_Lists_IterationList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IterationList.Owner(filterMeta),
				ModifierManager.Common.Timebox.Owner.Include());
		}
		/// <summary>
		/// Iteration closed filter: the IterationList Closed resolver, also without a Filter
		/// segment, with CheckClosed.
		/// </summary>
		[ApplicatorName("Reports/Lists/IterationList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_IterationList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.IterationList.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Differs from the other defaults. It pairs a NotClosed timebox resolver with an Include
		/// modifier on Actual.Timebox.AssetState, rather than a Closed resolver with Exclude on the
		/// asset's own state.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_EffortList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Timebox.AssetState.NotClosed(filterMeta),
				ModifierManager.Common.Actual.Timebox.AssetState.Include());
		}
		/// <summary>
		/// Effort scope: context scope applied through the Actual Scope modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Actual.Scope.Include());
		}
		/// <summary>
		/// Effort timebox: an EffortList-specific timebox resolver with the Actual Timebox Include
		/// modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Timebox")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.Timebox(filterMeta),
				ModifierManager.Common.Actual.Timebox.Include());
		}
		/// <summary>
		/// Timebox/AssetState sub-key: the default closed-state and Exclude pair.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Uses the same ClosedTimebox resolver as the EffortList/Filter/ClosedTimebox key. This
		/// key checks closed state on BaseAsset, while that key checks it on Actual.Timebox.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.ClosedTimebox(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Effort member: an EffortList-specific member resolver with the Actual Member Include
		/// modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Member")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Member(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.Member(filterMeta),
				ModifierManager.Common.Actual.Member.Include());
		}
		/// <summary>
		/// Effort team: an EffortList-specific team resolver with the Actual Team Include modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.Team(filterMeta),
				ModifierManager.Common.Actual.Team.Include());
		}
		/// <summary>
		/// The theme value reaches the effort record through its workitem: Actual.Workitem.Theme.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/Theme")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_Theme(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.Theme(filterMeta),
				ModifierManager.Common.Actual.Workitem.Theme.Include());
		}
		/// <summary>
		/// Same resolver as Timebox/Closed, but CheckClosed runs on the Actual.Timebox AssetState
		/// path.
		/// </summary>
		[ApplicatorName("Reports/Lists/EffortList/Filter/ClosedTimebox")]
		internal static IFilterApplicator Reports_Lists_EffortList_Filter_ClosedTimebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.EffortList.Filter.ClosedTimebox(filterMeta),
				ModifierManager.Common.Actual.Timebox.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// The retrospective resolvers sit directly under RetrospectiveList without a Filter
		/// segment, and the keys have none either.
		/// </summary>
		[ApplicatorName("Reports/Lists/RetrospectiveList/Timebox")]
		internal static IFilterApplicator Reports_Lists_RetrospectiveList_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.RetrospectiveList.Timebox(filterMeta),
				ModifierManager.Common.Retrospective.Timebox.Include());
		}
		/// <summary>
		/// Retrospective team: a RetrospectiveList-specific team resolver with the Retrospective
		/// Team Include modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/RetrospectiveList/Team")]
		internal static IFilterApplicator Reports_Lists_RetrospectiveList_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.RetrospectiveList.Team(filterMeta),
				ModifierManager.Common.Retrospective.Team.Include());
		}
		/// <summary>
		/// ShowClosed uses a RetrospectiveList-specific resolver with the generic BaseAsset
		/// CheckClosed modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/RetrospectiveList/ShowClosed")]
		internal static IFilterApplicator Reports_Lists_RetrospectiveList_ShowClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Lists.RetrospectiveList.ShowClosed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// This key is spelled "RoadMap" and the next one "Roadmap". Use each exactly as it appears
		/// in its attribute.
		/// </summary>
		[ApplicatorName("Reports/RoadMap/ThemeFilter/ScopeContext")]
		internal static IFilterApplicator Reports_RoadMap_ThemeFilter_ScopeContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta), 
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}
		/// <summary>
		/// Context scope applied through the Scope ParentMeAndUp Include modifier, the upward
		/// counterpart of the ChildrenMeAndDown workitem modifier.
		/// </summary>
		[ApplicatorName("Reports/Roadmap/ScopeQuery/ParentMeAndUp")]
		internal static IFilterApplicator Reports_Roadmap_ScopeQuery_ParentMeAndUp(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Scope.ParentMeAndUp.Include());
		}
		/// <summary>
		/// Build run default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Reports/BuildRunList/Default/NotClosed")]
		internal static IFilterApplicator Reports_BuildRunList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Build run closed filter: a BuildRunList-specific closed resolver with CheckClosed.
		/// </summary>
		[ApplicatorName("Reports/BuildRunList/Filter/Closed")]
		internal static IFilterApplicator Reports_BuildRunList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.BuildRunList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// The Common BuildRun BuildProject modifier is also used by the BuildRunContents key
		/// below, with a different resolver.
		/// </summary>
		[ApplicatorName("Reports/BuildRunList/BuildProject")]
		internal static IFilterApplicator Reports_BuildRunList_BuildProject(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.BuildRunList.BuildProject(filterMeta),
				ModifierManager.Common.BuildRun.BuildProject.Include());
		}
		/// <summary>
		/// The StartDate and EndDate modifiers come from ModifierManager.Reports, not Common, and
		/// take no arguments. The value to filter on comes only from the matching resolver.
		/// </summary>
		[ApplicatorName("Reports/BuildRunList/StartDate")]
		internal static IFilterApplicator Reports_BuildRunList_StartDate(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.BuildRunList.StartDate(filterMeta),
				ModifierManager.Reports.BuildRunList.StartDate());
		}
		/// <summary>
		/// Counterpart of StartDate, using the BuildRunList EndDate resolver and modifier.
		/// </summary>
		[ApplicatorName("Reports/BuildRunList/EndDate")]
		internal static IFilterApplicator Reports_BuildRunList_EndDate(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.BuildRunList.EndDate(filterMeta),
				ModifierManager.Reports.BuildRunList.EndDate());
		}
		/// <summary>
		/// Resolver from the Builds.BuildRunContents group, paired with the same Common modifier as
		/// BuildRunList/BuildProject.
		/// </summary>
		[ApplicatorName("Reports/Builds/BuildRunContents/BuildProject")]
		internal static IFilterApplicator Reports_Builds_BuildRunContents_BuildProject(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Builds.BuildRunContents.BuildProject(filterMeta),
				ModifierManager.Common.BuildRun.BuildProject.Include());
		}
		/// <summary>
		/// Reuses the BuildRunContents BuildProject resolver of the previous key but swaps in the
		/// report-specific BuildProject_Context modifier.
		/// </summary>
		[ApplicatorName("Reports/Builds/BuildRunContents/BuildProject/Context")]
		internal static IFilterApplicator Reports_Builds_BuildRunContents_BuildProject_Context(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Reports.Builds.BuildRunContents.BuildProject(filterMeta),
				ModifierManager.Reports.Builds.BuildRunContents.BuildProject_Context());
		}
		/// <summary>
		/// Admin project default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Admin/ProjectList/Default/NotClosed")]
		internal static IFilterApplicator Admin_ProjectList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The Inactive key drives the BaseAsset CheckClosed modifier, so for the admin lists
		/// "inactive" is expressed through closed asset state.
		/// </summary>
		[ApplicatorName("Admin/ProjectList/Filter/Inactive")]
		internal static IFilterApplicator Admin_ProjectList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectList.Filter.Inactive(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Planning level: a ProjectList-specific resolver with the Scope PlanningLevel Include
		/// modifier.
		/// </summary>
		[ApplicatorName("Admin/ProjectList/Filter/PlanningLevel")]
		internal static IFilterApplicator Admin_ProjectList_Filter_PlanningLevel(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectList.Filter.PlanningLevel(filterMeta),
				ModifierManager.Common.Scope.PlanningLevel.Include());
		}
		/// <summary>
		/// Project role default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Admin/ProjectRoleList/Default/NotClosed")]
		internal static IFilterApplicator Admin_ProjectRoleList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Project role Inactive: a ProjectRoleList-specific resolver with CheckClosed.
		/// </summary>
		[ApplicatorName("Admin/ProjectRoleList/Filter/Inactive")]
		internal static IFilterApplicator Admin_ProjectRoleList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectRoleList.Filter.Inactive(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Project member tree default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Admin/ProjectMemberTreeList/Default/NotClosed")]
		internal static IFilterApplicator Admin_ProjectMemberTreeList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Project member tree Inactive: its own resolver with CheckClosed.
		/// </summary>
		[ApplicatorName("Admin/ProjectMemberTreeList/Filter/Inactive")]
		internal static IFilterApplicator Admin_ProjectMemberTreeList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectMemberTreeList.Filter.Inactive(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Project member list default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Admin/ProjectMemberList/Default/NotClosed")]
		internal static IFilterApplicator Admin_ProjectMemberList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Three MemberGroup keys each use their own list-specific resolver but share the Member
		/// MemberLabels Include modifier.
		/// </summary>
		[ApplicatorName("Admin/ProjectMemberList/Filter/MemberGroup")]
		internal static IFilterApplicator Admin_ProjectMemberList_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectMemberList.Filter.MemberGroup(filterMeta),
				ModifierManager.Common.Member.MemberLabels.Include());
		}
		/// <summary>
		/// Second MemberGroup key, for the project-role-by-member list.
		/// </summary>
		[ApplicatorName("Admin/ProjectRoleByMemberList/Filter/MemberGroup")]
		internal static IFilterApplicator Admin_ProjectRoleByMemberList_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.ProjectRoleByMemberList.Filter.MemberGroup(filterMeta),
				ModifierManager.Common.Member.MemberLabels.Include());
		}
		/// <summary>
		/// Third MemberGroup key, for the member role list.
		/// </summary>
		[ApplicatorName("Admin/MemberRoleList/Filter/MemberGroup")]
		internal static IFilterApplicator Admin_MemberRoleList_Filter_MemberGroup(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.MemberRoleList.Filter.MemberGroup(filterMeta),
				ModifierManager.Common.Member.MemberLabels.Include());
		}
		/// <summary>
		/// Member role project Inactive: its own resolver with CheckClosed.
		/// </summary>
		[ApplicatorName("Admin/MemberRoleProjectList/Filter/Inactive")]
		internal static IFilterApplicator Admin_MemberRoleProjectList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.MemberRoleProjectList.Filter.Inactive(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Permitted applications need two modifiers, one on Application and one on Grant. The
		/// method therefore returns a MultiApplicator wrapping two DefaultApplicators instead of a
		/// single pair.
		/// </summary>
		[ApplicatorName("Admin/PermittedApplicationList/Default/NotClosed")]
		internal static IFilterApplicator Admin_PermittedApplicationList_Default_NotClosed(IFilterMeta filterMeta) {
			// The set name repeats the attribute key verbatim. Keep both in step if the key is
			// renamed.
			const string SetName = "Admin/PermittedApplicationList/Default/NotClosed";
			// The order is Application first, then Grant. The resolver factory is called once per
			// element with the same filterMeta, so each applicator holds the result of its own
			// call.
			var applicators = new IFilterApplicator[]{
				new DefaultApplicator(
					ResolverManager.Default.AssetState.Closed(filterMeta),
					ModifierManager.Application.AssetState.Exclude()),
				new DefaultApplicator(
					ResolverManager.Default.AssetState.Closed(filterMeta),
					ModifierManager.Grant.AssetState.Exclude()),
			};
			// The MultiApplicator receives the set name and the two-element array.
			return new MultiApplicator(SetName, applicators);
		}
		/// <summary>
		/// Same Application-then-Grant layout as the default entry, with a PermittedApplicationList
		/// closed resolver and CheckClosed on each side.
		/// </summary>
		[ApplicatorName("Admin/PermittedApplicationList/Filter/Closed")]
		internal static IFilterApplicator Admin_PermittedApplicationList_Filter_Closed(IFilterMeta filterMeta) {
			// The set name matches the attribute key.
			const string SetName = "Admin/PermittedApplicationList/Filter/Closed";
			// Each element calls the closed resolver separately, as in the default entry.
			var applicators = new IFilterApplicator[]{
				new DefaultApplicator(
					ResolverManager.Admin.PermittedApplicationList.Filter.Closed(filterMeta),
					ModifierManager.Application.AssetState.CheckClosed(filterMeta)),
				new DefaultApplicator(
					ResolverManager.Admin.PermittedApplicationList.Filter.Closed(filterMeta),
					ModifierManager.Grant.AssetState.CheckClosed(filterMeta)),
			};
			// Bundles both closed checks under the set name.
			return new MultiApplicator(SetName, applicators);
		}
		/// <summary>
		/// Each element is a SwitchApplicator. It takes an Include modifier and, separately,
		/// ElviRa.Oid.Null.Token paired with a NotExists modifier, so the null-OID value is handed
		/// its own modifier.
		/// </summary>
		[ApplicatorName("Admin/PermittedApplicationList/Filter/ShowOwner")]
		internal static IFilterApplicator Admin_PermittedApplicationList_Filter_ShowOwner(IFilterMeta filterMeta) {
			const string SetName = "Admin/PermittedApplicationList/Filter/ShowOwner";
			// The argument order is: switch name, ShowOwner resolver, Include modifier, null
			// token, NotExists modifier. Both elements use the same switch name, and only the
			// Application or Grant target differs.
			var applicators = new IFilterApplicator[]{
				new SwitchApplicator(
					"Admin/PermittedApplicationList/Filter/ShowOwner",
					ResolverManager.Admin.PermittedApplicationList.Filter.ShowOwner(filterMeta),
					ModifierManager.Application.Owner.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Application.Owner.NotExists()
				),
				new SwitchApplicator(
					"Admin/PermittedApplicationList/Filter/ShowOwner",
					ResolverManager.Admin.PermittedApplicationList.Filter.ShowOwner(filterMeta),
					ModifierManager.Grant.Owner.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Grant.Owner.NotExists()
				),
			};
			// The resulting MultiApplicator carries the same name as the switch entries and the
			// attribute key.
			return new MultiApplicator(SetName, applicators);
		}
		/// <summary>
		/// Team list default: closed-state resolver with Exclude.
		/// </summary>
		[ApplicatorName("Admin/TeamList/Default/NotClosed")]
		internal static IFilterApplicator Admin_TeamList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// Team list closed filter: a TeamList-specific closed resolver with CheckClosed.
		/// </summary>
		[ApplicatorName("Admin/TeamList/Filter/Closed")]
		internal static IFilterApplicator Admin_TeamList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(
				ResolverManager.Admin.TeamList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
	}
}
