/*
 * Builds the filter applicators for the team room lists, plus a few admin and planning room ones.
 * Each one is a static factory tagged with an ApplicatorName path. Every factory passes the
 * IFilterMeta it receives to a ResolverManager method, which supplies the value to filter on. It
 * then pairs that resolver with a ModifierManager modifier inside a newly constructed applicator.
 * Most factories build a DefaultApplicator with one modifier, while the SwitchApplicator ones
 * carry a default modifier, an alternate value and an alternate modifier. The factories share no
 * state, and because C# evaluates arguments in the order they are written, each resolver call runs
 * before its modifier call.
 */
namespace ElviRa.Web.Util.Filters {

	internal static partial class ApplicatorManager {

		/// <summary>
		/// Pairs the goal list's ShowAll resolver with the Goal.TargetedBy Remove modifier. Unlike
		/// most modifiers in this file, that one is also built from filterMeta, so both halves of
		/// the applicator are created from the same metadata object.
		/// </summary>
		[ApplicatorName( "TeamRoom/GoalList/Filter/ShowAll" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_GoalList_Default_ShowAll( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.GoalList.Filter.ShowAll( filterMeta ),
				modifier: ModifierManager.Common.Goal.TargetedBy.Remove( filterMeta )
			);
		}

		/// <summary>
		/// The pairing of Default.AssetState.Closed with BaseAsset.AssetState.Exclude recurs under
		/// the IssueList Team, RetrospectivesList, MemberPlanning member list subquery, Theme and
		/// NoMemberList names. Each is a separate method, so changing the pairing here leaves the
		/// others as they are.
		/// </summary>
		[ApplicatorName( "TeamRoom/IssueList/Default/NotClosed" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_IssueList_Default_NotClosed( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Scope filter for issues. The Default.Context.Scope resolver is reused by the
		/// retrospective, open items, closed items and epic breakdown scope filters; only the
		/// modifier differs, here Issue.Scope.Include.
		/// </summary>
		[ApplicatorName( "TeamRoom/IssueList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_IssueList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.Scope( filterMeta ),
				modifier: ModifierManager.Common.Issue.Scope.Include()
			);
		}

		/// <summary>
		/// The issue list owner filter is a plain DefaultApplicator. Unlike the close iteration
		/// owner filters further down, it has no separate branch for the null Oid token, and
		/// whatever the resolver yields is paired only with Issue.Owner.Include.
		/// </summary>
		[ApplicatorName( "TeamRoom/IssueList/Filter/Owner" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_IssueList_Filter_Owner( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.IssueList.Filter.Owner( filterMeta ),
				modifier: ModifierManager.Common.Issue.Owner.Include()
			);
		}

		/// <summary>
		/// The inactive toggle uses BaseAsset.AssetState.CheckClosed, built from the same
		/// filterMeta as its resolver. The MemberPlanning Closed filters and the retrospective
		/// ShowClosed filter use this same modifier, each with its own resolver.
		/// </summary>
		[ApplicatorName( "TeamRoom/IssueList/Filter/Inactive" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_IssueList_Filter_Inactive( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.IssueList.Filter.Inactive( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.CheckClosed( filterMeta )
			);
		}

		/// <summary>
		/// Identical in construction to TeamRoom/IssueList/Default/NotClosed; the two differ only
		/// in the ApplicatorName text they are tagged with.
		/// </summary>
		[ApplicatorName( "TeamRoom/IssueList/Filter/Team/AssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_IssueList_Filter_Team_AssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Closed and dead states are handled by two separate applicators that share the Exclude
		/// modifier but use different resolvers: Closed here, Dead in the next one. The member list
		/// subquery and the no member list use the same split.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Default/ClosedAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Default_ClosedAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		[ApplicatorName( "TeamRoom/RetrospectivesList/Default/DeadAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Default_DeadAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Dead( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.Scope( filterMeta ),
				modifier: ModifierManager.Common.Retrospective.Scope.Include()
			);
		}

		/// <summary>
		/// The retrospective timebox filter takes its resolver from the TeamRoom retrospectives
		/// branch and pairs it with Retrospective.Timebox.Include. The Timebox/AssetState and
		/// Timebox/CheckClosed applicators below also have Timebox in their names but use
		/// Timebox.State.Code modifiers instead.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/Timebox" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_Timebox( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.RetrospectivesList.Filter.Timebox( filterMeta ),
				modifier: ModifierManager.Common.Retrospective.Timebox.Include()
			);
		}

		/// <summary>
		/// Team filter for retrospectives. The close iteration lists have their own Team
		/// applicators, which use TeamRoom.Filter.Team and the Workitem.Team modifier instead.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/Team" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_Team( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.RetrospectivesList.Filter.Team( filterMeta ),
				modifier: ModifierManager.Common.Retrospective.Team.Include()
			);
		}

		/// <summary>
		/// The resolver here comes from ResolverManager.Planning.Adapting rather than the TeamRoom
		/// branch used by the Timebox/CheckClosed applicator. A change to that planning resolver
		/// therefore also changes what this team room filter receives.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/ShowClosed" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_ShowClosed( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Planning.Adapting.RetrospectivesList.Filter.ShowClosed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.CheckClosed( filterMeta )
			);
		}

		/// <summary>
		/// Pairs the Default.TimeboxState.Closed resolver with Timebox.State.Code.Exclude. The next
		/// applicator uses the CheckClosed form of the same Timebox.State.Code modifier, with a
		/// resolver from the TeamRoom retrospectives branch.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/Timebox/AssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_Timebox_AssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.TimeboxState.Closed( filterMeta ),
				modifier: ModifierManager.Common.Timebox.State.Code.Exclude()
			);
		}

		/// <summary>
		/// Throughout this file, the CheckClosed modifiers receive filterMeta while the Exclude and
		/// Include ones take no arguments, so only the CheckClosed variants are built from the
		/// filter's metadata.
		/// </summary>
		[ApplicatorName( "TeamRoom/RetrospectivesList/Filter/Timebox/CheckClosed" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_RetrospectivesList_Filter_Timebox_CheckClosed( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.RetrospectivesList.Filter.ShowClosed( filterMeta ),
				modifier: ModifierManager.Common.Timebox.State.Code.CheckClosed( filterMeta )
			);
		}

		/// <summary>
		/// Built exactly like TeamRoom/Common/Filter/Iteration near the end of the team room block:
		/// a TeamRoom.Iteration resolver paired with BaseAsset.ID.Include.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseTimbox/Filter/Iteration" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseTimbox_Filter_Iteration( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Iteration( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.ID.Include()
			);
		}

		/// <summary>
		/// Default asset type for the open items list: PrimaryWorkitemTypes from the multi-value
		/// resolvers with PrimaryWorkitem.AssetType.Include. The matching Filter/AssetType
		/// applicator uses the Clear.Include form of the same modifier, and the closed items list
		/// repeats both pairs.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
			);
		}

		/// <summary>
		/// The open items iteration filter pairs TeamRoom.Filter.Iteration with
		/// Workitem.Timebox.Include. The CloseTimbox and Common iteration applicators differ: they
		/// use TeamRoom.Iteration with BaseAsset.ID.Include. The closed items list has an identical
		/// copy of this one.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/Iteration" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_Iteration( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Filter.Iteration( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Timebox.Include()
			);
		}

		/// <summary>
		/// The open and closed items lists build their Team and Scope applicators from the same
		/// resolver and modifier calls. Those pairs stay matched only while both copies are edited
		/// together.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/Team" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_Team( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Filter.Team( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Team.Include()
			);
		}

		/// <summary>
		/// Uses the shared context scope resolver with the Workitem form of Scope.Include, rather
		/// than the Issue or Retrospective forms used by the earlier scope filters.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.Scope( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Scope.Include()
			);
		}

		/// <summary>
		/// A SwitchApplicator picks one of two modifiers from the resolved value. Here the true
		/// branch is tied to the null Oid token, so choosing "no owner" is handled as a value of
		/// its own, and the other branch limits items to those with no owners. Each
		/// SwitchApplicator passes its own attribute string again as name, and the two strings
		/// should be kept the same.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/Owner" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_Owner( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/CloseIteration/OpenItemsList/Filter/Owner",
				resolver: ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.Owner( filterMeta ),
				defaultModifier: ModifierManager.Common.Workitem.Owners.Clear.Include(),
				alternateValue: ElviRa.Oid.Null.Token,
				alternateModifier: ModifierManager.Common.Workitem.Owners.NotExists()
			);
		}

		/// <summary>
		/// The status resolver is specific to the open items list, while the modifier,
		/// PrimaryWorkitem.Status.Include, is shared with the closed items status filter.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/Status" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_Status( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.Status( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.Status.Include()
			);
		}

		/// <summary>
		/// Filter-level asset type selection with a list-specific resolver. It uses Clear.Include
		/// where this list's Default applicator uses plain Include on the same
		/// PrimaryWorkitem.AssetType.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/Filter/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_Filter_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.AssetType( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
			);
		}

		/// <summary>
		/// Subquery default: the TaskTest multi-value resolver with Workitem.AssetType.Include. It
		/// targets Workitem, whereas the outer list's asset type applicators target
		/// PrimaryWorkitem.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/SubQuery/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_SubQuery_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.MultiValue.TaskTest( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Include()
			);
		}

		/// <summary>
		/// The subquery's filter counterpart, again using the Clear.Include form, with its own
		/// resolver under OpenItemsList.SubQuery.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_OpenItemsList_SubQuery_Filter_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.OpenItemsList.SubQuery.Filter.AssetType( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Clear.Include()
			);
		}

		/// <summary>
		/// The closed items list repeats the open items construction. The Default asset type,
		/// subquery Default asset type, Scope, Iteration and Team pairs are identical, and only the
		/// Owner, Status, AssetType and subquery AssetType resolvers come from the ClosedItemsList
		/// branch.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
			);
		}

		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.Scope( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Scope.Include()
			);
		}

		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/Owner" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_Owner( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			// Owner switch for closed items. It uses the same two modifiers and the same null Oid
			// token as the open items owner filter; only the resolver comes from the
			// ClosedItemsList branch. The name argument repeats this method's attribute text.
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/CloseIteration/ClosedItemsList/Filter/Owner",
				resolver: ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.Owner( filterMeta ),
				defaultModifier: ModifierManager.Common.Workitem.Owners.Clear.Include(),
				alternateValue: ElviRa.Oid.Null.Token,
				alternateModifier: ModifierManager.Common.Workitem.Owners.NotExists()
			);
		}

		/// <summary>
		/// The status modifier is shared with the open items list, and the resolver comes from the
		/// ClosedItemsList branch.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/Status" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_Status( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.Status( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.Status.Include()
			);
		}

		/// <summary>
		/// Same resolver and modifier as the open items iteration filter.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/Iteration" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_Iteration( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Filter.Iteration( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Timebox.Include()
			);
		}

		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/Team" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_Team( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Filter.Team( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Team.Include()
			);
		}

		/// <summary>
		/// List-specific resolver with the Clear.Include modifier, mirroring the open items
		/// Filter/AssetType applicator.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/Filter/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_Filter_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.AssetType( filterMeta ),
				modifier: ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
			);
		}

		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/SubQuery/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_SubQuery_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.MultiValue.TaskTest( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Include()
			);
		}

		/// <summary>
		/// Subquery filter for closed items, with its resolver under ClosedItemsList.SubQuery and
		/// the Workitem Clear.Include modifier.
		/// </summary>
		[ApplicatorName( "TeamRoom/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CloseIteration_ClosedItemsList_SubQuery_Filter_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.SubQuery.Filter.AssetType( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Clear.Include()
			);
		}

		/// <summary>
		/// Member group switch. MemberLabels.NotExists is tied to the null Oid token, and
		/// MemberLabels.Include is the default modifier. The MemberPlanning member group filter
		/// below uses only Include inside a DefaultApplicator, so it has no such branch.
		/// </summary>
		[ApplicatorName( "TeamRoom/CapacityList/Filter/MemberGroup" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CapacityList_Filter_MemberGroup( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/CapacityList/Filter/MemberGroup",
				resolver: ResolverManager.TeamRoom.CapacityList.Filter.MemberGroup( filterMeta ),
				defaultModifier: ModifierManager.Common.Member.MemberLabels.Include(),
				alternateValue: ElviRa.Oid.Null.Token,
				alternateModifier: ModifierManager.Common.Member.MemberLabels.NotExists()
			);
		}

		/// <summary>
		/// Sits between the CapacityList applicators, but its name places it in the MemberPlanning
		/// member list. It uses the common Closed with Exclude pair.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/Default/AssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_Default_AssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// ShowAll for the capacity list supplies its own resolver, but its modifier comes from
		/// ModifierManager.Null() rather than any Common modifier.
		/// </summary>
		[ApplicatorName( "TeamRoom/CapacityList/Filter/ShowAll" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_CapacityList_Filter_ShowAll( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.CapacityList.Filter.ShowAll( filterMeta ),
				modifier: ModifierManager.Null()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/Filter/MemberGroup" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_Filter_MemberGroup( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.MemberPlanning.MemberList.Filter.MemberGroup( filterMeta ),
				modifier: ModifierManager.Common.Member.MemberLabels.Include()
			);
		}

		/// <summary>
		/// Pairs the ClosedOrDead resolver with Context.AssetStates, a modifier from Common.Context
		/// rather than BaseAsset. The member list subquery instead uses separate Closed and Dead
		/// applicators.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/Filter/AssetStateContext" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_Filter_AssetStateContext( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.ClosedOrDead( filterMeta ),
				modifier: ModifierManager.Common.Context.AssetStates()
			);
		}

		/// <summary>
		/// This switch compares against the string "true" instead of the null Oid token, and that
		/// value selects the Owner modifier from ModifierManager.TeamRoom.MemberList. The default,
		/// WorksOn, is the only default modifier among this file's switches that is built from
		/// filterMeta.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/Filter/Owner" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_Filter_Owner( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/MemberPlanning/MemberList/Filter/Owner",
				resolver: ResolverManager.TeamRoom.MemberPlanning.MemberList.Filter.Owner( filterMeta ),
				defaultModifier: ModifierManager.TeamRoom.MemberList.Filter.WorksOn( filterMeta ),
				alternateValue: "true",
				alternateModifier: ModifierManager.TeamRoom.MemberList.Filter.Owner()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/SubQuery/Default/ClosedAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_SubQuery_Default_ClosedAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/SubQuery/Default/DeadAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_SubQuery_Default_DeadAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Dead( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Pairs the Default.AssetType.Theme resolver with Workitem.AssetType.Exclude. The no
		/// member list uses the same modifier with the ThemeAndEpic resolver.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/SubQuery/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_SubQuery_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.Theme( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Exclude()
			);
		}

		/// <summary>
		/// Theme switch for the member list subquery. The no member list has an identical one that
		/// differs only in its resolver, taken from the NoMemberList branch.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Theme" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_SubQuery_Filter_Theme( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Theme",
				resolver: ResolverManager.TeamRoom.MemberPlanning.MemberList.SubQuery.Filter.Theme( filterMeta ),
				defaultModifier: ModifierManager.Common.Workitem.Theme.Include(),
				alternateValue: ElviRa.Oid.Null.Token,
				alternateModifier: ModifierManager.Common.Workitem.Theme.NotExists()
			);
		}

		/// <summary>
		/// Closed toggle for the subquery, using the filterMeta-built CheckClosed modifier like the
		/// other Closed and ShowClosed toggles.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Closed" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_MemberList_SubQuery_Filter_Closed( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.MemberPlanning.MemberList.SubQuery.Filter.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.CheckClosed( filterMeta )
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/Filter/Theme/AssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_Filter_Theme_AssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// The theme scope uses Workitem.Scope.ChildrenMeAndDown.Include, while the no member list
		/// scope filter pairs the same TeamRoom.Scope resolver with plain Workitem.Scope.Include.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/Filter/Theme/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_Filter_Theme_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Scope( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
			);
		}

		/// <summary>
		/// Pairs the Default.Me resolver with Workitem.Owners.NotExists, the same modifier the
		/// close iteration owner switches tie to the null Oid token.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Default/NoOwners" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Default_NoOwners( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Me( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Owners.NotExists()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Default/ClosedAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Default_ClosedAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Default/DeadAssetState" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Default_DeadAssetState( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetState.Dead( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.Exclude()
			);
		}

		/// <summary>
		/// Uses the ThemeAndEpic multi-value resolver with Workitem.AssetType.Exclude, the same
		/// modifier the member list subquery pairs with the single Theme resolver.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Default/AssetType" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Default_AssetType( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.AssetType.MultiValue.ThemeAndEpic( filterMeta ),
				modifier: ModifierManager.Common.Workitem.AssetType.Exclude()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Scope( filterMeta ),
				modifier: ModifierManager.Common.Workitem.Scope.Include()
			);
		}

		/// <summary>
		/// Same construction as the member list subquery theme switch, with NotExists tied to the
		/// null Oid token.
		/// </summary>
		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Filter/Theme" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Filter_Theme( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.SwitchApplicator(
				name: "TeamRoom/MemberPlanning/NoMemberList/Filter/Theme",
				resolver: ResolverManager.TeamRoom.MemberPlanning.NoMemberList.Filter.Theme( filterMeta ),
				defaultModifier: ModifierManager.Common.Workitem.Theme.Include(),
				alternateValue: ElviRa.Oid.Null.Token,
				alternateModifier: ModifierManager.Common.Workitem.Theme.NotExists()
			);
		}

		[ApplicatorName( "TeamRoom/MemberPlanning/NoMemberList/Filter/Closed" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_MemberPlanning_NoMemberList_Filter_Closed( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.MemberPlanning.NoMemberList.Filter.Closed( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.AssetState.CheckClosed( filterMeta )
			);
		}

		/// <summary>
		/// TeamRoom.Scope again supplies the value, this time for
		/// Timebox.Schedule.ScheduledScopes.Include.
		/// </summary>
		[ApplicatorName( "TeamRoom/Timebox/Schedule/ScheduledScopes/Include/ScopeContext" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_Timebox_Schedule_ScheduledScopes_Include_ScopeContext( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Scope( filterMeta ),
				modifier: ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include()
			);
		}

		[ApplicatorName( "TeamRoom/Common/Filter/Iteration" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator TeamRoom_Common_Filter_Iteration( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.TeamRoom.Iteration( filterMeta ),
				modifier: ModifierManager.Common.BaseAsset.ID.Include()
			);
		}

		/// <summary>
		/// The last three applicators are tagged Admin and PlanningRoom rather than TeamRoom, but
		/// they are constructed the same way. The author modifier comes directly from
		/// ModifierManager.Publication, not from Common.
		/// </summary>
		[ApplicatorName( "Admin/Publication/Author" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator Admin_Publication_Author( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Admin.Publication.Author( filterMeta ),
				modifier: ModifierManager.Publication.Author.Include()
			);
		}

		/// <summary>
		/// Epic breakdown scope reuses Default.Context.Scope but pairs it with Common.Context.Scope
		/// instead of a per-asset Scope.Include.
		/// </summary>
		[ApplicatorName( "PlanningRoom/EpicBreakdownList/Filter/Scope" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Scope( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.Scope( filterMeta ),
				modifier: ModifierManager.Common.Context.Scope()
			);
		}

		/// <summary>
		/// The method name reads EpicBreakdownListNew while the attribute reads
		/// EpicBreakdownNewList, so a search for one spelling will not find the other; the
		/// attribute text is what this applicator is tagged with.
		/// </summary>
		[ApplicatorName( "PlanningRoom/EpicBreakdownNewList/Filter/DefaultStrategicTheme" )]
		internal static global::ElviRa.Web.Filters.IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_DefaultStrategicTheme( global::ElviRa.Web.Filters.IFilterMeta filterMeta ) {
			return new global::ElviRa.Web.Filters.Applicators.DefaultApplicator(
				resolver: ResolverManager.Default.Context.StrategicTheme( filterMeta ),
				modifier: ModifierManager.Common.Context.DefaultStrategicTheme()
			);
		}

	}
}
