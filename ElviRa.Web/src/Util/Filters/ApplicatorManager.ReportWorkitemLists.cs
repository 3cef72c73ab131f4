/*
 * Builds the filter applicators for the iteration-closing open-items list, the iteration burndown
 * graph and the story, task, test, defect, milestone and theme report lists. Every method has the
 * same shape. It gets a resolver from ResolverManager, usually passing the incoming filterMeta,
 * then gets a modifier from ModifierManager, and wraps the pair in a new DefaultApplicator. Each
 * ApplicatorName string repeats its method name with slashes where the method has underscores, so
 * a new entry should keep the two in step. The methods share no state and take no argument other
 * than filterMeta.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// The open-items list's Closed resolver is paired with CheckClosed. Unlike the Exclude
		/// modifiers of the default state entries, CheckClosed also receives filterMeta, so both
		/// halves of this applicator see the request metadata. The same pair of calls is registered
		/// again under SubQuery/Filter/ClosedAssetState, so changing one without the other makes
		/// the two diverge.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Closed")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			// A new DefaultApplicator is built on every call, so no applicator is cached or reused
			// between calls. The resolver is always the first argument and the modifier the
			// second.
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The outer list's AssetType filter uses a resolver from this list's Filter branch and a
		/// modifier on the PrimaryWorkitem path, reached through Clear before Include. The subquery
		/// counterpart at SubQuery/Filter/AssetType uses a different resolver and the Workitem
		/// path, so type changes have to be made in both places.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_AssetType(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.AssetType(filterMeta);
			// This modifier factory takes no argument. Only CheckClosed receives filterMeta, so
			// anything request-specific in this applicator comes from the resolver alone.
			var modifier = ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The subquery's default entries come as a Closed/Dead pair that differ only in the
		/// resolver, Default.AssetState.Closed versus Dead, and share the Exclude modifier. The
		/// same pair recurs in the story, task, test and defect lists, while the milestone and
		/// theme lists register only the Closed half.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Dead(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// This default asset-type entry uses the shared MultiValue.TaskTest resolver rather than
		/// one from the page's own branch. It calls Include directly on the Workitem path, without
		/// the Clear step that the Filter/AssetType entries go through.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Default/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_SubQuery_Default_AssetType(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta);
			var modifier = ModifierManager.Common.Workitem.AssetType.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// Its resolver and modifier calls are identical to those of
		/// Planning/Adapting/CloseIteration/OpenItemsList/Filter/Closed; only the registered name
		/// differs, so the subquery gets its own applicator built from the same parts.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Filter/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_SubQuery_Filter_AssetType(IFilterMeta filterMeta) {
			// The values come from the SubQuery branch of ResolverManager, a separate resolver
			// from the outer list's AssetType entry, and are written through Workitem instead of
			// PrimaryWorkitem.
			var resolver = ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.SubQuery.Filter.AssetType(filterMeta);
			var modifier = ModifierManager.Common.Workitem.AssetType.Clear.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// This iteration filter borrows the IterationCommon resolver rather than one from an
		/// Adapting branch. It applies the resolved value through BaseAsset.ID, whereas the
		/// burndown graph's iteration entry below uses the Workitem.Timebox modifier.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseTimbox/Filter/Iteration")]
		internal static IFilterApplicator Planning_Adapting_CloseTimbox_Filter_Iteration(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.ID.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The burndown graph pairs its own Iteration resolver with the Workitem.Timebox modifier,
		/// the same modifier the report lists use for their Timebox filters. Here, though, the
		/// value comes from the IterationBurndown branch.
		/// </summary>
		[ApplicatorName("Planning/IterationBurndown/Graph/Timebox")]
		internal static IFilterApplicator Planning_IterationBurndown_Graph_Timebox(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.IterationBurndown.Iteration(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Timebox.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The team resolver is also specific to the burndown page, while the Workitem.Team
		/// modifier is the one that the story, task, test and defect Team filters use as well.
		/// </summary>
		[ApplicatorName("Planning/IterationBurndown/Graph/Team")]
		internal static IFilterApplicator Planning_IterationBurndown_Graph_Team(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Planning.IterationBurndown.Team(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Team.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// Although it sits under Team, this applicator is built exactly like the
		/// Default/ClosedAssetState entries: the shared Closed resolver with Exclude, and no
		/// burndown-specific parts.
		/// </summary>
		[ApplicatorName("Planning/IterationBurndown/Team/AssetState")]
		internal static IFilterApplicator Planning_IterationBurndown_Team_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The story-list block sets the layout repeated for the task, test and defect lists. It
		/// has two Default state exclusions, then Filter entries for Scope, Timebox, Team, Status
		/// and Closed. Timebox and Team each carry nested AssetState and Closed entries, and Team
		/// also carries a nested Scope.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_StoryList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			// This default entry passes filterMeta to the shared Closed resolver but not to
			// Exclude, so the modifier acts only on what the resolver returns.
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Default/DeadAssetState")]
		internal static IFilterApplicator Reports_Lists_StoryList_Default_DeadAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Dead(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The scope filter reads from the context-wide Default.Context.Scope resolver rather than
		/// a list-specific one. Every Scope entry in this class, including the Team/Scope and
		/// milestone ones, takes its value from that same resolver.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Scope.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Filter/Timebox")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Timebox(IFilterMeta filterMeta) {
			// The Timebox resolver comes from the StoryList branch, so each list can resolve its
			// timebox values separately. All four lists still write them through the same
			// Workitem.Timebox modifier.
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Timebox(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Timebox.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The nested AssetState entries under Timebox and Team reuse the default
		/// Closed-resolver-plus-Exclude pair. Their sibling Closed entries pair the list's own
		/// Closed resolver with CheckClosed, so the two nested names build different applicators.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			// StoryList.Filter.Closed is the single Closed resolver for this list, shared by the
			// Timebox/Closed, Team/Closed and Filter/Closed entries. All three therefore take
			// their value from the same source and apply it through CheckClosed.
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Team(IFilterMeta filterMeta) {
			// Like Timebox, the Team resolver comes from the list's own branch, while the
			// Workitem.Team modifier is shared with the burndown graph's team entry.
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Team(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Team.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Filter/Team/AssetState")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// Team/Scope feeds the same context scope into Team.Scopes instead of Workitem.Scope, so
		/// the scope is applied on the team path. The top-level Filter/Scope entry keeps
		/// Workitem.Scope.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Team/Scope")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Team_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Team.Scopes.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/StoryList/Filter/Team/Closed")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Team_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// Story status is written through PrimaryWorkitem.Status, as in the defect list. The task
		/// and test lists use TaskTest.Parent.Status instead.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Status")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Status(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Status(filterMeta);
			var modifier = ModifierManager.Common.PrimaryWorkitem.Status.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The top-level Closed entry is built with the same two calls as the nested Timebox/Closed
		/// and Team/Closed entries of this list.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_StoryList_Filter_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.StoryList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The task-list entries match the story list one for one, except that the Timebox, Team,
		/// Status and Closed resolvers come from the TaskList branch and Status uses a different
		/// modifier.
		/// </summary>
		[ApplicatorName("Reports/Lists/TaskList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_TaskList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Default/DeadAssetState")]
		internal static IFilterApplicator Reports_Lists_TaskList_Default_DeadAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Dead(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Scope(IFilterMeta filterMeta) {
			// This uses the same context scope resolver and Workitem.Scope modifier as the story
			// list's Scope filter.
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Scope.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Timebox")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Timebox(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Timebox(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Timebox.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			// TaskList.Filter.Closed serves this entry, Team/Closed and Filter/Closed alike, each
			// paired with CheckClosed(filterMeta).
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Team(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Team(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Team.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Team/AssetState")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Team/Scope")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Team_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Team.Scopes.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Team/Closed")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Team_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The TaskList-specific status resolver is paired with a modifier reached through
		/// TaskTest.Parent.Status, not through PrimaryWorkitem.Status as in the story and defect
		/// lists. The test list makes the same choice.
		/// </summary>
		[ApplicatorName("Reports/Lists/TaskList/Filter/Status")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Status(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Status(filterMeta);
			var modifier = ModifierManager.Common.TaskTest.Parent.Status.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TaskList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_TaskList_Filter_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TaskList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The test-list block mirrors the task list entry for entry, including the
		/// TaskTest.Parent.Status modifier, with its resolvers drawn from the TestList branch.
		/// </summary>
		[ApplicatorName("Reports/Lists/TestList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_TestList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Default/DeadAssetState")]
		internal static IFilterApplicator Reports_Lists_TestList_Default_DeadAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Dead(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Scope.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Timebox")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Timebox(IFilterMeta filterMeta) {
			// The timebox resolver is TestList-specific, and the modifier is the shared
			// Workitem.Timebox one.
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Timebox(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Timebox.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Team(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Team(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Team.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Team/AssetState")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Team/Scope")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Team_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Team.Scopes.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Team/Closed")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Team_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// Test status uses the same TaskTest.Parent.Status modifier as the task list, but its
		/// resolver comes from the TestList branch.
		/// </summary>
		[ApplicatorName("Reports/Lists/TestList/Filter/Status")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Status(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Status(filterMeta);
			var modifier = ModifierManager.Common.TaskTest.Parent.Status.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/TestList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_TestList_Filter_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.TestList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The defect-list block mirrors the story list, including PrimaryWorkitem.Status for its
		/// Status filter, with resolvers from the DefectList branch.
		/// </summary>
		[ApplicatorName("Reports/Lists/DefectList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_DefectList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Default/DeadAssetState")]
		internal static IFilterApplicator Reports_Lists_DefectList_Default_DeadAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Dead(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Scope.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Timebox")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Timebox(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Timebox(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Timebox.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Team")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Team(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Team(filterMeta);
			var modifier = ModifierManager.Common.Workitem.Team.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Team/AssetState")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Team/Scope")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Team_Scope(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Common.Team.Scopes.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Team/Closed")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Team_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The resolver is DefectList-specific, and the modifier is the PrimaryWorkitem.Status one
		/// that the story list also uses.
		/// </summary>
		[ApplicatorName("Reports/Lists/DefectList/Filter/Status")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Status(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Status(filterMeta);
			var modifier = ModifierManager.Common.PrimaryWorkitem.Status.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/DefectList/Filter/Closed")]
		internal static IFilterApplicator Reports_Lists_DefectList_Filter_Closed(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.DefectList.Filter.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta);
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The milestone list registers a smaller set: only the Closed default exclusion, with no
		/// Dead counterpart, and Filter entries for Date and Scope alone.
		/// </summary>
		[ApplicatorName("Reports/Lists/MilestoneList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_MilestoneList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The Date and Scope entries use ModifierManager.Milestone, whereas every other entry in
		/// this class uses a ModifierManager.Common modifier. Date is the only filter here whose
		/// resolver name has no counterpart elsewhere in the class.
		/// </summary>
		[ApplicatorName("Reports/Lists/MilestoneList/Filter/Date")]
		internal static IFilterApplicator Reports_Lists_MilestoneList_Filter_Date(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Reports.Lists.MilestoneList.Filter.Date(filterMeta);
			var modifier = ModifierManager.Milestone.Date.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		[ApplicatorName("Reports/Lists/MilestoneList/Filter/Scope")]
		internal static IFilterApplicator Reports_Lists_MilestoneList_Filter_Scope(IFilterMeta filterMeta) {
			// This uses the shared context scope resolver, as the workitem lists do, but writes
			// through Milestone.Scope instead of Workitem.Scope.
			var resolver = ResolverManager.Default.Context.Scope(filterMeta);
			var modifier = ModifierManager.Milestone.Scope.Include();
			return new DefaultApplicator(resolver, modifier);
		}
		/// <summary>
		/// The theme list registers only the Closed default exclusion, built from the shared Closed
		/// resolver and Exclude.
		/// </summary>
		[ApplicatorName("Reports/Lists/ThemeList/Default/ClosedAssetState")]
		internal static IFilterApplicator Reports_Lists_ThemeList_Default_ClosedAssetState(IFilterMeta filterMeta) {
			var resolver = ResolverManager.Default.AssetState.Closed(filterMeta);
			var modifier = ModifierManager.Common.BaseAsset.AssetState.Exclude();
			return new DefaultApplicator(resolver, modifier);
		}
	}
}
