/*
 * Builds the filter applicators for the planning-room epic breakdown list, in a legacy and a New
 * variant, and for the epic board. Each factory takes an IFilterMeta and returns a newly built
 * applicator that pairs a resolver from ResolverManager with a modifier from ModifierManager. A
 * DefaultApplicator takes one of each. A SwitchApplicator takes a name, a resolver, an include
 * modifier, the null-oid token and a second modifier. The MultiApplicator composites call several
 * factories with the same filterMeta and bundle the results under one name. Nothing is cached in
 * this file, so every call builds new objects.
 */
using System.ComponentModel;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {

		/// <summary>
		/// The New list's team filter uses the same Team resolver as the legacy
		/// PlanningRoom_EpicBreakdownList_Filter_Team but pairs it with the EpicList team context
		/// modifier instead of the EpicBreakdown one. Editing that resolver therefore changes both
		/// lists.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Team")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Team(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Team(filterMeta),
					ModifierManager.EpicList.Team.Context());
		}

		/// <summary>
		/// Uses the shared Common.Context.TargetTeam modifier, which the board's TargetTeam factory
		/// also uses, together with the list's own resolver.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/TargetTeam")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_TargetTeam(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.TargetTeam(filterMeta),
					ModifierManager.Common.Context.TargetTeam());
		}

		/// <summary>
		/// The arguments are the switch name, the BacklogTeam resolver, an Include modifier, and
		/// then the null-oid token directly followed by a NotExists modifier. The argument order
		/// groups the token with the NotExists modifier. Both the New composite and the Subquery
		/// composite include this applicator.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/BacklogTeam")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_BacklogTeam(IFilterMeta filterMeta) {
			return
				new SwitchApplicator(
					"PlanningRoom/EpicBreakdownList/Filter/BacklogTeam",
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.BacklogTeam(filterMeta),
					ModifierManager.EpicBreakdown.BacklogTeam.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.EpicBreakdown.BacklogTeam.NotExists());
		}

		/// <summary>
		/// The New list routes status through Common.Context.Status. The legacy Status factory uses
		/// the same resolver but EpicBreakdown.Status.Include, so the two lists do not share a
		/// status modifier.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Status")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Status(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Status(filterMeta),
					ModifierManager.Common.Context.Status());
		}

		/// <summary>
		/// The epic modifier comes from NewEpicTreeFiltersModifiers. This differs from the legacy
		/// list, which uses Common.Workitem.Epics.Include, and from the board, which uses
		/// Common.Context.Epic, although all three take an epic resolver.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Epic")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Epic(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Epic(filterMeta),
					ModifierManager.NewEpicTreeFiltersModifiers.Epics.Context());
		}

		/// <summary>
		/// Unassigned epics get a separate applicator with their own resolver instead of a
		/// SwitchApplicator branch. The New composite lists both this applicator and the Epic
		/// filter, so either can take effect independently.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Epic_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Epic_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EpicUnassigned(filterMeta),
					ModifierManager.Common.Context.EpicUnassigned());
		}

		/// <summary>
		/// EpicRoot and its _Unassigned sibling follow the same split as Epic. They use
		/// Common.Context modifiers that the board's EpicRoot factories share with their own board
		/// resolvers.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/EpicRoot")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_EpicRoot(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EpicRoot(filterMeta),
					ModifierManager.Common.Context.EpicRoot());
		}

		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/EpicRoot_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EpicRootUnassigned(filterMeta),
					ModifierManager.Common.Context.EpicRootUnassigned());
		}

		/// <summary>
		/// The owner context modifier EpicList.Owners.Context is also used by the board's Owner
		/// factory. The legacy list instead covers assigned and unassigned owners with a single
		/// SwitchApplicator.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Owner")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Owner(IFilterMeta filterMeta) {
			return
			new DefaultApplicator(
				ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Owner(filterMeta),
				ModifierManager.EpicList.Owners.Context());
		}

		/// <summary>
		/// Unassigned owners are paired with the OwnersCount context modifier rather than an
		/// owner-list modifier. The board's Owner_Unassigned factory makes the same pairing with a
		/// board resolver.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Owner_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Owner_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.OwnerUnassigned(filterMeta),
					ModifierManager.Common.Context.OwnersCount());
		}

		/// <summary>
		/// Strategic themes follow the owner pattern: a context modifier for chosen themes here,
		/// and a separate StrategicThemeCount-based applicator for the unassigned case.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownNewList/Filter/StrategicTheme")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_StrategicTheme(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
					ModifierManager.Common.Context.StrategicTheme());
		}

		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.StrategicThemeUnassigned(filterMeta),
					ModifierManager.Common.Context.StrategicThemeCount());
		}

		/// <summary>
		/// This method has no access modifier, so it is private to ApplicatorManager. In this file
		/// it is reached through the New composite.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filter/Category")]
		static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filter_Category(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Category(filterMeta),
					ModifierManager.Common.Context.Category());
		}

		/// <summary>
		/// This method carries no ApplicatorName attribute and is reached in this file through the
		/// New and Subquery composites. Unlike most modifiers here, ShowPrimaryWorkitem is built
		/// from filterMeta as well, so the resolver and the modifier both receive the same
		/// metadata.
		/// </summary>
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_ShowBacklogItem(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowBacklogItems(filterMeta), ModifierManager.EpicList.ShowPrimaryWorkitem(filterMeta));
		}

		/// <summary>
		/// The tracked-only resolver is paired with ModifierManager.Null() rather than a query
		/// modifier. The board's TrackedOnly and ThresholdExceeded factories take the same shape.
		/// </summary>
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_TrackedOnly(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.TrackedOnly(filterMeta),
					ModifierManager.Null());
		}

		/// <summary>
		/// Shares the Common.Context.EffectiveAssetState modifier with the board's
		/// EffectiveAssetState factory. Among the composites here, only the New one includes it.
		/// </summary>
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_EffectiveAssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EffectiveAssetState(filterMeta),
					ModifierManager.Common.Context.EffectiveAssetState());
		}

		/// <summary>
		/// The legacy list's team filter uses the EpicBreakdown team context modifier. Its resolver
		/// is shared with the New list's Team factory.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Team")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Team(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Team(filterMeta),
					ModifierManager.EpicBreakdown.Team.Context());
		}

		/// <summary>
		/// The Team, Theme and Owner AssetState factories are identical: each pairs the default
		/// Closed asset-state resolver with the BaseAsset AssetState Exclude modifier. Each one
		/// builds its own instance, so changing one of them leaves the other two as they are.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Team/AssetState")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.AssetState.Closed(filterMeta),
					ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// The Team, Theme and Owner Scope factories all resolve scope through
		/// ResolverManager.Default.Context.Scope but differ in modifier. Teams use
		/// Team.Scopes.Include, themes use Workitem.Scope.ChildrenMeAndDown.Include, and owners use
		/// Member.WorksOn.Include.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Team/Scope")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Team_Scope(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.Context.Scope(filterMeta),
					ModifierManager.Common.Team.Scopes.Include());
		}

		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Theme/AssetState")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.AssetState.Closed(filterMeta),
					ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Themes are limited with the ChildrenMeAndDown scope modifier, not the team-scope one
		/// used by the Team Scope factory.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Theme/Scope")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.Context.Scope(filterMeta),
					ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		/// <summary>
		/// The legacy status uses EpicBreakdown.Status.Include. The New list's Status factory uses
		/// the same resolver with a context modifier instead.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Status")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Status(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Status(filterMeta),
					ModifierManager.EpicBreakdown.Status.Include());
		}

		/// <summary>
		/// The legacy epic filter uses the Workitem Epics Include modifier.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Epic")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Epic(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Epic(filterMeta),
					ModifierManager.Common.Workitem.Epics.Include());
		}

		/// <summary>
		/// A single SwitchApplicator covers both cases for owners. Chosen owners go through
		/// Epic.Owners.Clear.Include, and Workitem.Owners.NotExists sits next to the null-oid
		/// token. The two modifiers sit under different ModifierManager branches, Epic and
		/// Workitem.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Owner")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Owner(IFilterMeta filterMeta) {
			return
				new SwitchApplicator(
					"PlanningRoom/EpicBreakdownList/Filter/Owner",
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Owner(filterMeta),
					ModifierManager.Common.Epic.Owners.Clear.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Common.Workitem.Owners.NotExists());
		}

		/// <summary>
		/// This follows the same switch shape as Owner, but both modifiers come from the
		/// Epic.StrategicThemes branch.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/StrategicTheme")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_StrategicTheme(IFilterMeta filterMeta) {
			return
				new SwitchApplicator(
					"PlanningRoom/EpicBreakdownList/Filter/StrategicTheme",
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
					ModifierManager.Common.Epic.StrategicThemes.Clear.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.Common.Epic.StrategicThemes.NotExists());
		}

		/// <summary>
		/// Like the New list's Category, this method is private because it has no access modifier.
		/// Its modifier is EpicBreakdown.Category.Include.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Category")]
		static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Category(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Category(filterMeta),
					ModifierManager.EpicBreakdown.Category.Include());
		}

		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Owner/AssetState")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.AssetState.Closed(filterMeta),
					ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Owners are scoped through Member.WorksOn.Include against the default scope resolver.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Owner/Scope")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.Context.Scope(filterMeta),
					ModifierManager.Common.Member.WorksOn.Include());
		}

		/// <summary>
		/// This method has no ApplicatorName attribute. All three breakdown composites include it.
		/// The EpicList DefaultAssetState modifier is built from filterMeta and is also reused by
		/// the board's Default/AssetState factory.
		/// </summary>
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_AssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Default.AssetState(filterMeta),
					ModifierManager.EpicList.DefaultAssetState(filterMeta));
		}

		/// <summary>
		/// This pairs the list's ShowClosed resolver with EpicList.AssetStateClosed(filterMeta),
		/// the same modifier the board's ShowClosed factory uses, and it appears in all three
		/// breakdown composites.
		/// </summary>
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_ShowClosed(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowClosed(filterMeta),
					ModifierManager.EpicList.AssetStateClosed(filterMeta));
		}

		/// <summary>
		/// The theme SwitchApplicator is included in the legacy, New and Subquery composites, so a
		/// change here alters all three filter sets.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filter/Theme")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filter_Theme(IFilterMeta filterMeta) {
			return
				new SwitchApplicator(
					"PlanningRoom/EpicBreakdownList/Filter/Theme",
					ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Theme(filterMeta),
					ModifierManager.EpicBreakdown.Theme.Include(),
					ElviRa.Oid.Null.Token,
					ModifierManager.EpicBreakdown.Theme.NotExists());
		}

		/// <summary>
		/// The legacy composite holds ten applicators. Its Owner, StrategicTheme and Theme entries
		/// are SwitchApplicators, so each one handles both chosen and unassigned values in a single
		/// entry.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownList/Filters")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownList_Filters(IFilterMeta filterMeta) {
			return
				new MultiApplicator(
					"PlanningRoom/EpicBreakdownList/Filters",
					PlanningRoom_EpicBreakdownList_AssetState(filterMeta),
					PlanningRoom_EpicBreakdownList_ShowClosed(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Scope(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Team(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Theme(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Status(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Epic(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Owner(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_StrategicTheme(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Category(filterMeta));
		}

		/// <summary>
		/// The New composite holds twenty-one applicators. It reuses the legacy AssetState,
		/// ShowClosed, Scope and Theme factories. Most of the other entries come in
		/// chosen/unassigned pairs, for example Epic with Epic_Unassigned and Owner with
		/// Owner_Unassigned, instead of switches.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Filters")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Filters(IFilterMeta filterMeta) {
			return
				new MultiApplicator(
					"PlanningRoom/EpicBreakdownListNew/Filters",
					PlanningRoom_EpicBreakdownList_AssetState(filterMeta),
					PlanningRoom_EpicBreakdownList_ShowClosed(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Scope(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_DefaultStrategicTheme(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Team(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_TargetTeam(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Status(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Epic(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Epic_Unassigned(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_EpicRoot(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_EpicRoot_Unassigned(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Owner(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Owner_Unassigned(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_StrategicTheme(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_StrategicTheme_Unassigned(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_Category(filterMeta),
					PlanningRoom_EpicBreakdownList_ShowBacklogItem(filterMeta),
					PlanningRoom_EpicBreakdownList_EffectiveAssetState(filterMeta),
					PlanningRoom_EpicBreakdownList_TrackedOnly(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Theme(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_BacklogTeam(filterMeta));
		}

		/// <summary>
		/// This composite is a five-applicator subset of the New composite. It keeps asset state,
		/// closed items, backlog items, theme and backlog team, and leaves out the per-field
		/// filters such as owner, epic and status.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBreakdownListNew/Subquery/Filters")]
		internal static IFilterApplicator PlanningRoom_EpicBreakdownListNew_Subquery_Filters(IFilterMeta filterMeta) {
			return
				new MultiApplicator(
					"PlanningRoom/EpicBreakdownListNew/Subquery/Filters",
					PlanningRoom_EpicBreakdownList_AssetState(filterMeta),
					PlanningRoom_EpicBreakdownList_ShowClosed(filterMeta),
					PlanningRoom_EpicBreakdownList_ShowBacklogItem(filterMeta),
					PlanningRoom_EpicBreakdownList_Filter_Theme(filterMeta),
					PlanningRoom_EpicBreakdownListNew_Filter_BacklogTeam(filterMeta));
		}

		/// <summary>
		/// The board's scope resolver is paired with the shared Common.Context.Scope modifier.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/ScopeContext")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_ScopeContext(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Scope(filterMeta),
					ModifierManager.Common.Context.Scope());
		}

		/// <summary>
		/// Uses a board-specific default asset-state resolver with the same filterMeta-built
		/// EpicList modifier that the breakdown list's AssetState uses.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Default/AssetState")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Default_AssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Default.AssetState(filterMeta),
					ModifierManager.EpicList.DefaultAssetState(filterMeta));
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Category")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Category(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.Category(filterMeta),
					ModifierManager.Common.Context.Category());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/EffectiveAssetState")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.EffectiveAssetState(filterMeta),
					ModifierManager.Common.Context.EffectiveAssetState());
		}

		/// <summary>
		/// As with TrackedOnly, the resolver here is paired with ModifierManager.Null() rather than
		/// a query modifier.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/ThresholdExceeded")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_ThresholdExceeded(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.ThresholdExceeded(filterMeta),
					ModifierManager.Null());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/TrackedOnly")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_TrackedOnly(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.TrackedOnly(filterMeta),
					ModifierManager.Null());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Owner")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Owner(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.Owner(filterMeta),
					ModifierManager.EpicList.Owners.Context());
		}

		/// <summary>
		/// The unassigned-owner case uses the OwnersCount modifier, matching the New list's
		/// Owner_Unassigned.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Owner_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Owner_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.OwnerUnassigned(filterMeta),
					ModifierManager.Common.Context.OwnersCount());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Team")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Team(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.Team(filterMeta),
					ModifierManager.EpicList.Team.Context());
		}

		/// <summary>
		/// The blocking-issues Exists modifier is built from filterMeta, so the same metadata
		/// reaches both halves of this applicator.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/ShowBlocked")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_ShowBlocked(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.ShowBlocked(filterMeta),
					ModifierManager.Common.Epic.BlockingIssues.Exists(filterMeta));
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/ShowClosed")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_ShowClosed(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.ShowClosed(filterMeta),
					ModifierManager.EpicList.AssetStateClosed(filterMeta));
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/TargetTeam")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_TargetTeam(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.TargetTeam(filterMeta),
					ModifierManager.Common.Context.TargetTeam());
		}

		/// <summary>
		/// The board's epic filter uses Common.Context.Epic, unlike both breakdown lists.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Epic")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Epic(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.Epic(filterMeta),
					ModifierManager.Common.Context.Epic());
		}
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/Epic_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Epic_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.EpicUnassigned(filterMeta),
					ModifierManager.Common.Context.EpicUnassigned());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/EpicRoot")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_EpicRoot(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.EpicRoot(filterMeta),
					ModifierManager.Common.Context.EpicRoot());
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/EpicRoot_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.EpicRootUnassigned(filterMeta),
					ModifierManager.Common.Context.EpicRootUnassigned());
		}

		/// <summary>
		/// Bundles the board's Category and Epic applicators into one MultiApplicator. Both are
		/// built from the same filterMeta passed to this method.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/CategoryAndSuper")]
		internal static IFilterApplicator Planning_EpicBoard_Filter_CategoryAndSuper(IFilterMeta filterMeta) {
			return
				new MultiApplicator(
					"PlanningRoom/EpicBoard/Filter/CategoryAndSuper",
					PlanningRoom_EpicBoard_Filter_Category(filterMeta),
					PlanningRoom_EpicBoard_Filter_Epic(filterMeta));
		}

		[ApplicatorName("PlanningRoom/EpicBoard/Filter/StrategicTheme")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_StrategicTheme(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.StrategicTheme(filterMeta),
					ModifierManager.Common.Context.StrategicTheme());
		}

		/// <summary>
		/// Unassigned strategic themes on the board use StrategicThemeCount, the same modifier as
		/// the New list's _Unassigned variant.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.PlanningRoom.EpicBoard.Filter.StrategicThemeUnassigned(filterMeta),
					ModifierManager.Common.Context.StrategicThemeCount());
		}

		/// <summary>
		/// The resolver here is the generic ResolverManager.Default.Context.StrategicTheme rather
		/// than a board-specific one, paired with the DefaultStrategicTheme context modifier.
		/// </summary>
		[ApplicatorName("PlanningRoom/EpicBoard/Filter/DefaultStrategicTheme")]
		internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_DefaultStrategicTheme(IFilterMeta filterMeta) {
			return
				new DefaultApplicator(
					ResolverManager.Default.Context.StrategicTheme(filterMeta),
					ModifierManager.Common.Context.DefaultStrategicTheme());
		}
	}
}
