/*
 * Builds the filter applicators for the iteration planning board and for the backlog and epic
 * sides of two dependency boards, one under product planning and one under the planning room. Each
 * static factory is tagged with a slash-separated ApplicatorName key and takes an IFilterMeta. It
 * returns a new applicator that joins a resolver from ResolverManager, fed that same IFilterMeta,
 * with a modifier from ModifierManager. Most factories build a DefaultApplicator from that pair.
 * The theme and epic filters of the iteration board, and the theme, epic and owner filters of both
 * backlogs, build a SwitchApplicator instead, which also takes its own key, the null Oid token
 * with a matching NotExists modifier, and a trailing null.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ApplicatorManager
	{
		#region TeamRoom/IterationPlanningBoard

		/// <summary>
		/// The resolver comes from the board's More group rather than its Filter group, unlike the
		/// other board-specific resolvers in this region. The modifier is the shared
		/// primary-workitem priority include, which both backlog priority filters also use.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Priority")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Priority(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.TeamRoom.IterationPlanningBoard.More.Priority(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Priority.Include());
		}

		/// <summary>
		/// CheckClosed is the only modifier in this region that also receives filterMeta, so it is
		/// handed the same filter metadata as the IncludeClosed resolver. Every other modifier here
		/// is built with no arguments.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/IncludeClosed")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_IncludeClosed(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.TeamRoom.IterationPlanningBoard.Filter.IncludeClosed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Theme")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Theme(
			IFilterMeta filterMeta)
		{
			// The first argument repeats the ApplicatorName key word for word, as it does in every
			// SwitchApplicator in this file, so renaming the filter means changing both strings.
			// Theme.Include() is the main modifier. Oid.Null.Token is passed next to
			// Theme.NotExists(), pairing the null-object token with a not-exists modifier. The
			// last argument is passed as null.
			return new SwitchApplicator("TeamRoom/IterationPlanningBoard/Filter/Theme",
				ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Theme(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Theme.Include(),
				Oid.Null.Token,
				ModifierManager.Common.PrimaryWorkitem.Theme.NotExists(),
				null);
		}

		/// <summary>
		/// Although this sits under the Theme key, it uses the board-independent
		/// ResolverManager.Default closed-state resolver with the base-asset state Exclude
		/// modifier. The two backlog DefaultAssetState applicators use the same pair.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Theme/AssetState")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Theme_AssetState(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// The resolver is the team room's general Scope rather than one under
		/// IterationPlanningBoard. It is paired with the ChildrenMeAndDown scope include on
		/// workitems.
		/// </summary>
		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Theme/Scope")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Theme_Scope(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.TeamRoom.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Epic")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Epic(
			IFilterMeta filterMeta)
		{
			// Uses the same switch layout as the theme filter above, but on the workitem Epics
			// relation. Epics.Include() is the main modifier, and Epics.NotExists() sits beside
			// the null Oid token.
			return new SwitchApplicator("TeamRoom/IterationPlanningBoard/Filter/Epic",
				ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Epic(filterMeta),
				ModifierManager.Common.Workitem.Epics.Include(),
				Oid.Null.Token,
				ModifierManager.Common.Workitem.Epics.NotExists(),
				null);
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/EffectiveAssetState")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_EffectiveAssetState(
			IFilterMeta filterMeta)
		{
			// Uses the primary-workitem EffectiveAssetState include. The epic boards instead pair
			// their EffectiveAssetState resolvers with the Context variant.
			return new DefaultApplicator(
				ResolverManager.TeamRoom.IterationPlanningBoard.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
		}

		[ApplicatorName("TeamRoom/IterationPlanningBoard/Filter/Status")]
		internal static IFilterApplicator TeamRoom_IterationPlanningBoard_Filter_Status(
			IFilterMeta filterMeta)
		{
			// The primary-workitem Status include used here is reused unchanged by both backlog
			// regions, each with its own resolver.
			return new DefaultApplicator(
				ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Status(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		#endregion

		#region Planning/ProductPlanning/DependencyBoard/BackLog

		/// <summary>
		/// Mirrors the iteration board's theme switch with the same three modifier arguments. Only
		/// the key and the resolver path under Planning.ProductPlanning.DependencyBoard.BackLog
		/// differ.
		/// </summary>
		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_Theme(
			IFilterMeta filterMeta)
		{
			return new SwitchApplicator("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme",
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Theme(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Theme.Include(),
				Oid.Null.Token,
				ModifierManager.Common.PrimaryWorkitem.Theme.NotExists(),
				null);
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_Epic(
			IFilterMeta filterMeta)
		{
			// This is the epic switch with the same Epics.Include()/Epics.NotExists() pair as the
			// iteration board. Its key string must again match the attribute exactly.
			return new SwitchApplicator("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic",
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Epic(filterMeta),
				ModifierManager.Common.Workitem.Epics.Include(),
				Oid.Null.Token,
				ModifierManager.Common.Workitem.Epics.NotExists(),
				null);
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_Owner(
			IFilterMeta filterMeta)
		{
			// The Owners modifiers come straight from ModifierManager.PrimaryWorkitem, not from
			// the Common group that the theme and epic switches use. The null Oid token is again
			// paired with the NotExists variant.
			return new SwitchApplicator("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner",
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Owner(filterMeta),
				ModifierManager.PrimaryWorkitem.Owners.Include(),
				Oid.Null.Token,
				ModifierManager.PrimaryWorkitem.Owners.NotExists(),
				null);
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Priority")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_Priority(
			IFilterMeta filterMeta)
		{
			// This is a plain pairing with the same priority include modifier as the iteration
			// board; no switch or null-token handling applies.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Priority(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Priority.Include());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_EffectiveAssetState(
			IFilterMeta filterMeta)
		{
			// This is the backlog's effective-state filter. The resolver is board-specific, while
			// the modifier is the primary-workitem include shared with the iteration board.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Status")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_Status(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Status(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/AssetType")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Filter_AssetType(IFilterMeta filterMeta)
		{
			// The modifier is reached through AssetType.Clear before Include(). It is the only
			// modifier chain in this file with that Clear step, and the planning-room backlog uses
			// the identical chain.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.AssetType(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/BackLog/Default/DefaultAssetState")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_BackLog_Default_DefaultAssetState(IFilterMeta filterMeta)
		{
			// Keyed under Default rather than Filter. It takes no board-specific resolver and
			// instead reuses ResolverManager.Default.AssetState.Closed with the base-asset Exclude
			// modifier.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		#endregion

		#region Planning/ProductPlanning/DependencyBoard/Epic

		/// <summary>
		/// Every epic-board filter is a DefaultApplicator, and none uses the switch form. Most
		/// modifiers come from ModifierManager.Common.Context rather than the primary-workitem
		/// groups that the backlog uses.
		/// </summary>
		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_StrategicTheme(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),
				ModifierManager.Common.Context.StrategicTheme());
		}

		/// <summary>
		/// The Unassigned key pairs the StrategicThemeUnassigned resolver with the
		/// StrategicThemeCount modifier rather than StrategicTheme(). Owner_Unassigned and
		/// Theme_Unassigned follow the same Count pattern, while the epic and epic-root variants
		/// use the EpicUnassigned and EpicRootUnassigned modifiers.
		/// </summary>
		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_StrategicTheme_Unassigned(
		   IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.StrategicThemeUnassigned(filterMeta),
				ModifierManager.Common.Context.StrategicThemeCount());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Epic(
			IFilterMeta filterMeta)
		{
			// Pairs the board's epic resolver with Context.Epic(). Its unassigned sibling below
			// uses a separately named resolver and modifier rather than a null-token switch.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Epic(filterMeta),
				ModifierManager.Common.Context.Epic());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic_Unassigned")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Epic_Unassigned(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EpicUnassigned(filterMeta),
				ModifierManager.Common.Context.EpicUnassigned());
		}

		/// <summary>
		/// EpicRoot is a separate key from Epic, with its own resolver and the Context.EpicRoot()
		/// modifier.
		/// </summary>
		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_EpicRoot(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),
				ModifierManager.Common.Context.EpicRoot());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_EpicRoot_Unassigned(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EpicRootUnassigned(filterMeta),
				ModifierManager.Common.Context.EpicRootUnassigned());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Category")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Category(
			IFilterMeta filterMeta)
		{
			// The category filter is a one-to-one pairing of the board's Category resolver with
			// Context.Category().
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Category(filterMeta),
				ModifierManager.Common.Context.Category());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Owner(
			IFilterMeta filterMeta)
		{
			// The owner filter uses the EpicList owners Context modifier, while its Unassigned
			// sibling switches to Common.Context.OwnersCount.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Owner(filterMeta),
				ModifierManager.EpicList.Owners.Context());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner_Unassigned")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Owner_Unassigned(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.OwnerUnassigned(filterMeta),
				ModifierManager.Common.Context.OwnersCount());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Status")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Status(
			IFilterMeta filterMeta)
		{
			// The status filter here uses Context.Status() rather than the primary-workitem Status
			// include used on the backlog.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Status(filterMeta),
				ModifierManager.Common.Context.Status());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/TargetTeam")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_TargetTeam(
			IFilterMeta filterMeta)
		{
			// TargetTeam and Team are separate filters. TargetTeam uses
			// Common.Context.TargetTeam(), whereas Team below takes its modifier from
			// ModifierManager.EpicList.Team.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),
				ModifierManager.Common.Context.TargetTeam());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Team")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Team(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Team(filterMeta),
				ModifierManager.EpicList.Team.Context());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EffectiveAssetState")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_EffectiveAssetState(
			IFilterMeta filterMeta)
		{
			// The effective-state filter on epics uses the Context modifier, unlike the backlog,
			// which uses the primary-workitem include.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.Context.EffectiveAssetState());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Theme(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Theme(filterMeta),
				ModifierManager.Common.Context.Theme());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme_Unassigned")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_Filter_Theme_Unassigned(
			IFilterMeta filterMeta)
		{
			// Pairs the unassigned-theme resolver with Context.ThemeCount(), following the same
			// Count pattern as the other Unassigned keys.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.ThemeUnassigned(filterMeta),
				ModifierManager.Common.Context.ThemeCount());
		}

		[ApplicatorName("Planning/ProductPlanning/DependencyBoard/Epic/Default/DefaultAssetState")]
		internal static IFilterApplicator ProductPlanning_DependencyBoard_Epic_DefaultAssetState(
			IFilterMeta filterMeta)
		{
			// Unlike the backlog default, the epic default has a board-specific resolver under
			// Epic.Default. It also uses an EpicList modifier that, alone in this region, is given
			// filterMeta as well.
			return new DefaultApplicator(
				ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Default.AssetState(filterMeta),
				ModifierManager.EpicList.DefaultAssetState(filterMeta));
		}

		#endregion

		#region PlanningRoom/DependencyBoard/BackLog

		/// <summary>
		/// Uses the same theme switch as the product-planning backlog, but draws its resolver from
		/// ResolverManager.PlanningRoom instead of ResolverManager.Planning.ProductPlanning. The
		/// modifiers and the null-token pairing are unchanged.
		/// </summary>
		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/Theme")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_Theme(
			IFilterMeta filterMeta)
		{
			return new SwitchApplicator("PlanningRoom/DependencyBoard/BackLog/Filter/Theme",
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Theme(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Theme.Include(),
				Oid.Null.Token,
				ModifierManager.Common.PrimaryWorkitem.Theme.NotExists(),
				null);
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/Epic")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_Epic(
			IFilterMeta filterMeta)
		{
			// This epic switch differs from the product-planning one only in its key and its
			// PlanningRoom resolver.
			return new SwitchApplicator("PlanningRoom/DependencyBoard/BackLog/Filter/Epic",
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Epic(filterMeta),
				ModifierManager.Common.Workitem.Epics.Include(),
				Oid.Null.Token,
				ModifierManager.Common.Workitem.Epics.NotExists(),
				null);
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/Owner")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_Owner(
			IFilterMeta filterMeta)
		{
			// As in the product-planning backlog, the owner modifiers are taken from
			// ModifierManager.PrimaryWorkitem, with NotExists placed after the null Oid token.
			return new SwitchApplicator("PlanningRoom/DependencyBoard/BackLog/Filter/Owner",
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Owner(filterMeta),
				 ModifierManager.PrimaryWorkitem.Owners.Include(),
				 Oid.Null.Token,
				 ModifierManager.PrimaryWorkitem.Owners.NotExists(),
				 null);
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/Priority")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_Priority(
			IFilterMeta filterMeta)
		{
			// This is the planning-room backlog's priority filter, a resolver paired with the
			// shared primary-workitem priority include.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Priority(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Priority.Include());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_EffectiveAssetState(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/Status")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_Status(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Status(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Filter/AssetType")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Filter_AssetType(IFilterMeta filterMeta)
		{
			// Keeps the Clear step in the modifier chain, matching the product-planning backlog's
			// asset-type filter.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.AssetType(filterMeta),
				ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/BackLog/Default/DefaultAssetState")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_BackLog_Default_DefaultAssetState(IFilterMeta filterMeta)
		{
			// Uses the same resolver and modifier as the product-planning backlog default; only
			// the key differs. Changing the shared Default closed-state resolver therefore affects
			// both backlogs and the iteration board's theme asset-state filter.
			return new DefaultApplicator(
				ResolverManager.Default.AssetState.Closed(filterMeta),
				ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		#endregion

		#region PlanningRoom/DependencyBoard/Epic

		/// <summary>
		/// These planning-room epic filters follow the product-planning epic pairings under the
		/// PlanningRoom prefix. They read resolvers from ResolverManager.PlanningRoom and reuse the
		/// same Context and EpicList modifiers.
		/// </summary>
		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_StrategicTheme(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),
				ModifierManager.Common.Context.StrategicTheme());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_StrategicTheme_Unassigned(
		   IFilterMeta filterMeta)
		{
			// The StrategicThemeUnassigned resolver is paired with StrategicThemeCount, as on the
			// product-planning epic board.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.StrategicThemeUnassigned(filterMeta),
				ModifierManager.Common.Context.StrategicThemeCount());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Epic")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Epic(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Epic(filterMeta),
				ModifierManager.Common.Context.Epic());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Epic_Unassigned")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Epic_Unassigned(
			IFilterMeta filterMeta)
		{
			// Pairs the planning room's unassigned-epic resolver with Context.EpicUnassigned().
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EpicUnassigned(filterMeta),
				ModifierManager.Common.Context.EpicUnassigned());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_EpicRoot(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),
				ModifierManager.Common.Context.EpicRoot());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_EpicRoot_Unassigned(
			IFilterMeta filterMeta)
		{
			// The unassigned epic-root variant keeps its own EpicRootUnassigned modifier rather
			// than a Count one.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EpicRootUnassigned(filterMeta),
				ModifierManager.Common.Context.EpicRootUnassigned());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Category")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Category(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Category(filterMeta),
				ModifierManager.Common.Context.Category());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Owner")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Owner(
			IFilterMeta filterMeta)
		{
			// The owner filter uses the EpicList owners Context modifier, shared with the
			// product-planning epic board.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Owner(filterMeta),
				ModifierManager.EpicList.Owners.Context());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Owner_Unassigned")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Owner_Unassigned(
			IFilterMeta filterMeta)
		{
			// The owner-unassigned filter pairs its resolver with Context.OwnersCount().
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.OwnerUnassigned(filterMeta),
				ModifierManager.Common.Context.OwnersCount());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Status")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Status(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Status(filterMeta),
				ModifierManager.Common.Context.Status());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/TargetTeam")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_TargetTeam(
			IFilterMeta filterMeta)
		{
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),
				ModifierManager.Common.Context.TargetTeam());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Team")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Team(
			IFilterMeta filterMeta)
		{
			// Team draws its modifier from ModifierManager.EpicList.Team, while TargetTeam above
			// uses Common.Context.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Team(filterMeta),
				ModifierManager.EpicList.Team.Context());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_EffectiveAssetState(
			IFilterMeta filterMeta)
		{
			// The effective-state filter pairs the planning room's resolver with the Context
			// EffectiveAssetState modifier.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.Context.EffectiveAssetState());
		}

		[ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Theme")]
		internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Theme(
			IFilterMeta filterMeta)
		{
			// Pairs the planning room's theme resolver with Context.Theme(), the same modifier the
			// product-planning epic theme filter uses.
			return new DefaultApplicator(
				ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Theme(filterMeta),
				ModifierManager.Common.Context.Theme());
		}

		#endregion
	}
}
