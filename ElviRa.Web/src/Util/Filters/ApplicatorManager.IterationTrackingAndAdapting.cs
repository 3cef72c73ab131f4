/*
 * Builds the filter applicators for the iteration tracking and adapting planning pages. Each
 * internal static method passes the filter metadata to a resolver from ResolverManager, pairs that
 * result with a modifier from ModifierManager, and returns both wrapped in a new
 * DefaultApplicator. The ApplicatorNameAttribute string on each method repeats the method's name
 * as a slash-separated path, grouped by page, list, and Default or Filter section. No method keeps
 * state or calls another, so they can run in any order, and each call builds a fresh applicator.
 * Many entries reuse the same resolver and modifier pair under different names.
 */
namespace ElviRa.Web.Util.Filters
{
	using ElviRa.Web.Filters;
	using ElviRa.Web.Filters.Applicators;

	internal static partial class ApplicatorManager
	{
		#region Planning.IterationTracking.MemberList
		/// <summary>
		/// The attribute path spells out the method name with slashes in place of underscores, and
		/// every path in this file is distinct, so a renamed method and its attribute string must
		/// be changed together to keep them matching.
		/// </summary>
		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			// Only the resolver receives filterMeta. The Exclude modifier is built with no
			// arguments, so the metadata affects only the resolved closed-state value, not the
			// modifier.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			// Same shape as the closed entry above. The only change is the Dead resolver in place
			// of Closed, and it is paired with the same BaseAsset.AssetState.Exclude modifier.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Default/AssetType")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
		{
			// Resolves a single theme type and pairs it with Workitem.AssetType.Exclude. The
			// NoMemberList default resolves themes and epics together through the MultiValue
			// resolver instead.
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.Theme(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Filter/Closed")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Filter_Closed(IFilterMeta filterMeta)
		{
			// Uses the resolver specific to this subquery's Closed filter. Unlike Exclude and
			// Include, CheckClosed is also handed filterMeta, so both halves of this applicator
			// read the same metadata.
			return new DefaultApplicator(
				ResolverManager.Planning.IterationTracking.MemberList.SubQuery.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Filter_Scope(IFilterMeta filterMeta)
		{
			// Scope comes from the shared Default.Context resolver rather than a page-specific one
			// and is applied through Workitem.Scope.Include.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Filter/Iteration")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Filter_Iteration(IFilterMeta filterMeta)
		{
			// IterationCommon.Filter.Iteration is shared by the MemberList, NoMemberList,
			// ClosedItemsList and OpenItemsList iteration filters, each paired with
			// Workitem.Timebox.Include, so changing that resolver affects all four entries.
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
				ModifierManager.Common.Workitem.Timebox.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberList/SubQuery/Filter/Team")]
		internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Filter_Team(IFilterMeta filterMeta)
		{
			// TeamCommon.Filter.Team is the only team resolver used in this file. The modifier
			// decides what the team is matched on, here Workitem.Team.
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include());
		}
		#endregion

		#region Planning.IterationTracking.NoMemberList
		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Default/NoOwners")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Default_NoOwners(IFilterMeta filterMeta)
		{
			// The resolver is Default.Me and the modifier is Workitem.Owners.NotExists. This is
			// the only entry here that uses either one.
			return new DefaultApplicator(
				ResolverManager.Default.Me(filterMeta),
				ModifierManager.Common.Workitem.Owners.NotExists());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Default/AssetType")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Default_AssetType(IFilterMeta filterMeta)
		{
			// MultiValue.ThemeAndEpic resolves more than one type, and a single
			// Workitem.AssetType.Exclude modifier handles the whole set. The MemberList subquery
			// uses the single-valued Theme resolver instead.
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.ThemeAndEpic(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Scope")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Scope(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Theme_AssetState(IFilterMeta filterMeta)
		{
			// Built exactly like Default/ClosedAssetState above, with the closed resolver and
			// AssetState.Exclude. It differs only in being registered under the Theme group of the
			// Filter section.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Theme_Scope(IFilterMeta filterMeta)
		{
			// Uses the same context scope as Filter/Scope, but with
			// Scope.ChildrenMeAndDown.Include instead of plain Scope.Include. The Theme/Scope
			// entries in both CloseIteration lists use this same variant.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Closed")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Closed(IFilterMeta filterMeta)
		{
			// The resolver is NoMemberList's own Closed filter, separate from the MemberList
			// subquery resolver. Both feed the same BaseAsset.AssetState.CheckClosed modifier,
			// which also takes filterMeta.
			return new DefaultApplicator(
				ResolverManager.Planning.IterationTracking.NoMemberList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Iteration")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Iteration(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
				ModifierManager.Common.Workitem.Timebox.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/NoMemberList/Filter/Team")]
		internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Team(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include());
		}
		#endregion

		#region Planning.IterationTracking.MemberPage
		[ApplicatorNameAttribute("Planning/IterationTracking/MemberPage/Team")]
		internal static IFilterApplicator Planning_IterationTracking_MemberPage_Team(IFilterMeta filterMeta)
		{
			// Identical in construction to the list team filters, with the TeamCommon resolver and
			// Workitem.Team.Include, but registered under the member page.
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include());
		}

		[ApplicatorNameAttribute("Planning/IterationTracking/MemberPage/Team/Scope")]
		internal static IFilterApplicator Planning_IterationTracking_MemberPage_Team_Scope(IFilterMeta filterMeta)
		{
			// Here the context scope goes through the Team.Scopes modifier rather than the
			// Workitem.Scope modifier that the list Scope filters use.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Team.Scopes.Include());
		}
		#endregion

		#region Planning.Adapting.RetrospectivesList
		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			// The retrospectives list defaults reuse the generic closed and dead state resolvers
			// with BaseAsset.AssetState.Exclude, matching the workitem list defaults above.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/Timebox")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_Timebox(IFilterMeta filterMeta)
		{
			// The timebox resolver is specific to the retrospectives list. It is matched through
			// Retrospective.Timebox.Include, not the Workitem.Timebox modifier used by the
			// iteration filters.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.RetrospectivesList.Filter.Timebox(filterMeta),
				ModifierManager.Common.Retrospective.Timebox.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_Timebox_AssetState(IFilterMeta filterMeta)
		{
			// Pairs TimeboxState.Closed with Timebox.State.Code.Exclude, so this entry works on
			// the timebox state code rather than on the BaseAsset AssetState used by the other
			// closed entries.
			return new DefaultApplicator(
				ResolverManager.Default.TimeboxState.Closed(filterMeta),
				ModifierManager.Common.Timebox.State.Code.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/Timebox/CheckClosed")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_Timebox_CheckClosed(IFilterMeta filterMeta)
		{
			// Shares the ShowClosed resolver with Filter/ShowClosed below, but passes filterMeta
			// to the timebox state code CheckClosed modifier instead of the BaseAsset one. The two
			// entries differ only in which modifier takes the result.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.RetrospectivesList.Filter.ShowClosed(filterMeta),
				ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/Team")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_Team(IFilterMeta filterMeta)
		{
			// Uses the same team resolver as the workitem lists, matched through
			// Retrospective.Team.Include.
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Retrospective.Team.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/Scope")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_Scope(IFilterMeta filterMeta)
		{
			// The context scope is applied through Retrospective.Scope.Include rather than the
			// Workitem scope modifier.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Retrospective.Scope.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetrospectivesList/Filter/ShowClosed")]
		internal static IFilterApplicator Planning_Adapting_RetrospectivesList_Filter_ShowClosed(IFilterMeta filterMeta)
		{
			// Pairs ShowClosed with BaseAsset.AssetState.CheckClosed, the same modifier the
			// workitem Closed filters use.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.RetrospectivesList.Filter.ShowClosed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		#endregion

		#region Planning.Adapting.PlannerIssueList
		[ApplicatorNameAttribute("Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/Scope")]
		internal static IFilterApplicator Planning_Adapting_RetroPlannerIssueList_QuickAdd_Filter_Scope(IFilterMeta filterMeta)
		{
			// The scope comes from a resolver specific to this quick-add list instead of
			// Default.Context.Scope. Issue.Scope.ParentMeAndUp.Include is the only ParentMeAndUp
			// modifier in this file.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.RetroPlannerIssueList.QuickAdd.Filter.Scope(filterMeta),
				ModifierManager.Common.Issue.Scope.ParentMeAndUp.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_RetroPlannerIssueList_QuickAdd_Filter_ClosedAssetState(IFilterMeta filterMeta)
		{
			// Quick-add keeps the generic pairing of the closed-state resolver with
			// AssetState.Exclude.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		#endregion

		#region Planning.Adapting.CloseIteration.ClosedItemsList

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Iteration")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Iteration(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
				ModifierManager.Common.Workitem.Timebox.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Team")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Team(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Scope(IFilterMeta filterMeta)
		{
			// Plain context scope with Workitem.Scope.Include, the same pairing as the iteration
			// tracking Scope filters.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme_AssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme_Scope(IFilterMeta filterMeta)
		{
			// The Theme group uses the ChildrenMeAndDown scope variant, while the sibling
			// Filter/Scope above uses plain Scope.Include.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner_AssetState(IFilterMeta filterMeta)
		{
			// The Owner group repeats the generic closed-state exclusion under its own path.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner_Scope(IFilterMeta filterMeta)
		{
			// The Owner group pairs the context scope with Member.WorksOn.Include instead of any
			// Scope modifier.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Member.WorksOn.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Status")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Status(IFilterMeta filterMeta)
		{
			// This Status resolver belongs to ClosedItemsList. OpenItemsList has its own Status
			// resolver at the end of the file, and both feed PrimaryWorkitem.Status.Include.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Status(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Closed")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Closed(IFilterMeta filterMeta)
		{
			// This resolver is reused by the SubQuery Filter/ClosedAssetState entry further down,
			// with the same CheckClosed modifier.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_AssetType(IFilterMeta filterMeta)
		{
			// Uses PrimaryWorkitem.AssetType.Clear.Include. The Default/AssetType entry below uses
			// plain PrimaryWorkitem.AssetType.Include with the PrimaryWorkitemTypes resolver.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.AssetType(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}
		#endregion

		#region Planning.Adapting.CloseIteration.ClosedItemsList.Default
		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Default/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Default_AssetType(IFilterMeta filterMeta)
		{
			// Resolves the set of primary workitem types through the MultiValue resolver.
			// OpenItemsList's default uses the same pairing.
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		#endregion

		#region Planning.Adapting.CloseIteration.ClosedItemsList.SubQuery
		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Default/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
		{
			// The subquery default resolves the TaskTest set and uses Workitem.AssetType.Include.
			// The IterationTracking subquery defaults use AssetType.Exclude instead.
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Filter/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta)
		{
			// Reuses the ClosedItemsList.Filter.Closed resolver rather than a SubQuery-specific
			// one, so the list and its subquery resolve closed from the same resolver with the
			// same metadata.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_SubQuery_Filter_AssetType(IFilterMeta filterMeta)
		{
			// Unlike the closed entry above, the asset type here comes from a SubQuery-specific
			// resolver, paired with Workitem.AssetType.Clear.Include.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.SubQuery.Filter.AssetType(filterMeta),
				ModifierManager.Common.Workitem.AssetType.Clear.Include());
		}
		#endregion

		#region Planning.Adapting.CloseIteration.OpenItemsList

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Default/AssetType")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Default_AssetType(IFilterMeta filterMeta)
		{
			// The open items defaults follow the closed items defaults: the primary workitem types
			// go through Include, and the closed and dead state resolvers go through
			// AssetState.Exclude.
			return new DefaultApplicator(
				ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Default/ClosedAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Default_ClosedAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Default/DeadAssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Default_DeadAssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Dead(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Iteration")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Iteration(IFilterMeta filterMeta)
		{
			// Uses the shared iteration resolver and Workitem.Timebox.Include, the same as the
			// closed items list.
			return new DefaultApplicator(
				ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
				ModifierManager.Common.Workitem.Timebox.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Team")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Team(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta),
				ModifierManager.Common.Workitem.Team.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Scope(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme_AssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme_Scope(IFilterMeta filterMeta)
		{
			// The ChildrenMeAndDown scope variant again, matching the closed items Theme/Scope
			// entry.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner_AssetState(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner_Scope(IFilterMeta filterMeta)
		{
			// The Owner scope goes through Member.WorksOn.Include, as in the closed items list.
			return new DefaultApplicator(
				ResolverManager.Default.Context.Scope(filterMeta),
				ModifierManager.Common.Member.WorksOn.Include());
		}

		[ApplicatorNameAttribute("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Status")]
		internal static IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Status(IFilterMeta filterMeta)
		{
			// The open items list has its own Status resolver, paired with the same
			// PrimaryWorkitem.Status.Include modifier as the closed items list.
			return new DefaultApplicator(
				ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Status(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}
		#endregion
	}
}
