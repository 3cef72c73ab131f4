/*
 * Maps slash-separated filter names to factory methods that build filter applicators for the
 * planning team forecast, project timeline, epic board, theme tree, theme story list and issue
 * list. Every method here carries an ApplicatorName attribute with its name and takes an
 * IFilterMeta. All but one return a new DefaultApplicator that pairs a resolver from
 * ResolverManager with a modifier from ModifierManager. The one exception, CategoryAndSuper, wraps
 * two sibling applicators in a MultiApplicator. The same filterMeta goes to the resolver and,
 * where the modifier factory accepts it, to the modifier as well. This part of the class keeps no
 * state between calls, so each call yields a fresh applicator object.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// The _Unassigned variant pairs its theme resolver with a count modifier,
		/// StrategicThemeCount, rather than with a theme modifier. The EpicBoard
		/// StrategicTheme_Unassigned registration further down builds the same pairing with its own
		/// resolver.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicThemeUnassigned(filterMeta), ModifierManager.Common.Context.StrategicThemeCount());
		}

		/// <summary>
		/// The plain level filter and its _Unassigned twin below both draw on the TeamForecast
		/// Filter resolver group. They differ in modifier: StrategicThemesLevel here, and
		/// StrategicThemesLevelCount for the unassigned case.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_StrategicThemesLevel(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicThemesLevel(filterMeta), ModifierManager.Common.Context.StrategicThemesLevel());
		}

		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_StrategicThemesLevel_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicThemesLevelUnassigned(filterMeta), ModifierManager.Common.Context.StrategicThemesLevelCount());
		}

		/// <summary>
		/// ShowClosed passes filterMeta to both halves. The modifier comes from the EpicList group,
		/// the same factory the EpicBoard ShowClosed uses, so a change to EpicList.AssetStateClosed
		/// affects both screens.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/ShowClosed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_ShowClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.ShowClosed(filterMeta), ModifierManager.EpicList.AssetStateClosed(filterMeta));
		}

		/// <summary>
		/// The modifier slot gets ModifierManager.Null() instead of a field-specific modifier, so
		/// the TeamForecast resolver is the only part specific to TrackedOnly.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/TrackedOnly")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_TrackedOnly(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.TrackedOnly(filterMeta), ModifierManager.Null());
		}

		/// <summary>
		/// EffectiveAssetState uses the same Common.Context.EffectiveAssetState modifier as the
		/// EpicBoard registration of that name. Only the resolver group differs.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/EffectiveAssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.Context.EffectiveAssetState());
		}

		/// <summary>
		/// Although it is registered under Filter/AssetState, the resolver comes from the
		/// TeamForecast Default group, not its Filter group. The modifier,
		/// EpicList.DefaultAssetState, is the one EpicBoard/Default/AssetState also uses.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.TeamForecast.Default.AssetState(filterMeta), ModifierManager.EpicList.DefaultAssetState(filterMeta));
		}

		/// <summary>
		/// The ProjectTimeline Owner, Status and PlanningLevel filters use Include modifiers from
		/// the Common.Scope group. The EpicBoard filters of similar names use Context or EpicList
		/// modifiers instead.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Owner")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ProjectTimeline_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.Owner(filterMeta), ModifierManager.Common.Scope.Owner.Include());
		}

		[ApplicatorName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Status")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ProjectTimeline_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.Status(filterMeta), ModifierManager.Common.Scope.Status.Include());
		}

		/// <summary>
		/// ProjectTimeline takes both of its asset-state modifiers from the ProjectList group, here
		/// and in ShowClosed below. The TeamForecast and EpicBoard counterparts take theirs from
		/// EpicList. As with TeamForecast, this Filter/AssetState registration draws its resolver
		/// from the Default group.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ProjectTimeline/Filter/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ProjectTimeline_Filter_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Default.AssetState(filterMeta), ModifierManager.ProjectList.DefaultAssetState(filterMeta));
		}

		[ApplicatorName("Planning/WorkitemPlanning/ProjectTimeline/Filter/ShowClosed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ProjectTimeline_Filter_ShowClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.ShowClosed(filterMeta), ModifierManager.ProjectList.AssetStateClosed(filterMeta));
		}

		/// <summary>
		/// PlanningLevel follows the same pattern as Owner and Status above: a ProjectTimeline
		/// Filter resolver with a Common.Scope Include modifier.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ProjectTimeline/Filter/PlanningLevel")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ProjectTimeline_Filter_PlanningLevel(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.PlanningLevel(filterMeta), ModifierManager.Common.Scope.PlanningLevel.Include());
		}

		/// <summary>
		/// The attribute name ends in TrackedEpic while the method name ends in Tracked, so a text
		/// search by one spelling will not find the other. Here the resolver is the shared
		/// Default.Null one and the specific part is the modifier,
		/// AncestorsInCurrentScope.NotExists. This is the reverse of the TrackedOnly registrations,
		/// which pair a specific resolver with ModifierManager.Null().
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Default/TrackedEpic")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Default_Tracked(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Null(filterMeta), ModifierManager.Common.Epic.AncestorsInCurrentScope.NotExists());
		}

		/// <summary>
		/// Builds the Category and Epic applicators by calling their registration methods directly,
		/// in that order, with the same filterMeta. It wraps them in a MultiApplicator whose name
		/// argument repeats the attribute text. Renaming one of the two strings without the other
		/// leaves them out of step.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/CategoryAndSuper")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_CategoryAndSuper(IFilterMeta filterMeta) {
			return new MultiApplicator("Planning/WorkitemPlanning/EpicBoard/Filter/CategoryAndSuper", new IFilterApplicator[] {
				Planning_WorkitemPlanning_EpicBoard_Filter_Category(filterMeta),
				Planning_WorkitemPlanning_EpicBoard_Filter_Epic(filterMeta)});
		}

		/// <summary>
		/// The Default asset-state resolver for the epic board is paired with
		/// EpicList.DefaultAssetState, which receives filterMeta too.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Default/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Default_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Default.AssetState(filterMeta), ModifierManager.EpicList.DefaultAssetState(filterMeta));
		}

		/// <summary>
		/// Category is also the first member of CategoryAndSuper above, so any change here reaches
		/// that combined applicator as well.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Category")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Category(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Category(filterMeta), ModifierManager.Common.Context.Category());
		}

		/// <summary>
		/// Owner uses EpicList.Owners.Context, while Owner_Unassigned below uses
		/// Common.Context.OwnersCount. This follows the same unassigned-to-count pairing as the
		/// strategic theme filters.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Owner")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Owner(filterMeta), ModifierManager.EpicList.Owners.Context());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Owner_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Owner_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.OwnerUnassigned(filterMeta), ModifierManager.Common.Context.OwnersCount());
		}

		/// <summary>
		/// Team and TargetTeam have separate resolvers and modifiers. Team uses
		/// EpicList.Team.Context, and TargetTeam uses Common.Context.TargetTeam.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Team")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Team(filterMeta), ModifierManager.EpicList.Team.Context());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/TargetTeam")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_TargetTeam(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.TargetTeam(filterMeta), ModifierManager.Common.Context.TargetTeam());
		}

		/// <summary>
		/// Despite the EpicBoard name, this registration uses only shared Default and Common
		/// factories: the closed asset-state resolver with the asset-state Exclude modifier. Six
		/// other registrations in this part build the identical pair, including
		/// ThemeTreeList/Filter/AssetState and IssueList/Default/NotClosed.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Team/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Epic is also the second member of CategoryAndSuper, so changes to it reach that combined
		/// applicator too.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Epic")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Epic(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Epic(filterMeta), ModifierManager.Common.Context.Epic());
		}

		/// <summary>
		/// Epic_Unassigned, EpicRoot and EpicRoot_Unassigned each have a Common.Context modifier of
		/// matching name. The strategic theme and owner _Unassigned variants use count modifiers
		/// instead.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/Epic_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_Epic_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EpicUnassigned(filterMeta), ModifierManager.Common.Context.EpicUnassigned());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_EpicRoot(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EpicRoot(filterMeta), ModifierManager.Common.Context.EpicRoot());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EpicRootUnassigned(filterMeta), ModifierManager.Common.Context.EpicRootUnassigned());
		}

		/// <summary>
		/// StrategicTheme and its _Unassigned variant below mirror the TeamForecast pair: the
		/// StrategicTheme modifier here, and StrategicThemeCount for the unassigned case.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_StrategicTheme(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.StrategicTheme(filterMeta), ModifierManager.Common.Context.StrategicTheme());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme_Unassigned")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.StrategicThemeUnassigned(filterMeta), ModifierManager.Common.Context.StrategicThemeCount());
		}

		/// <summary>
		/// The EpicBoard Filter group supplies the resolver, and the
		/// Common.Context.EffectiveAssetState modifier is shared with TeamForecast.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/EffectiveAssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.Context.EffectiveAssetState());
		}

		/// <summary>
		/// ThresholdExceeded and TrackedOnly below both pair an EpicBoard resolver with
		/// ModifierManager.Null(), so their resolvers are the only filter-specific parts.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_ThresholdExceeded(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ThresholdExceeded(filterMeta), ModifierManager.Null());
		}

		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/TrackedOnly")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_TrackedOnly(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.TrackedOnly(filterMeta), ModifierManager.Null());
		}

		/// <summary>
		/// ShowBlocked passes filterMeta to the BlockingIssues.Exists modifier as well as to the
		/// resolver, so both halves read the same metadata.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowBlocked")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_ShowBlocked(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowBlocked(filterMeta), ModifierManager.Common.Epic.BlockingIssues.Exists(filterMeta));
		}

		/// <summary>
		/// The epic board's ShowClosed uses the same EpicList.AssetStateClosed modifier as the
		/// TeamForecast ShowClosed, each with its own resolver.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowClosed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_EpicBoard_Filter_ShowClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowClosed(filterMeta), ModifierManager.EpicList.AssetStateClosed(filterMeta));
		}

		/// <summary>
		/// The theme tree's default scope uses the PrimaryScope resolver, not the Scope resolver
		/// that the story and issue lists use. It combines that resolver with the ChildrenMeAndDown
		/// include modifier.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeTreeList/Default/ScopeContext")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeTreeList_Default_ScopeContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		/// <summary>
		/// This is the shared closed-asset exclusion pair, the same as the EpicBoard
		/// Team/AssetState and ThemeStoryList NotClosed registrations.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeTreeList/Filter/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeTreeList_Filter_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Inactive pairs a ThemeTreeList resolver with BaseAsset.AssetState.CheckClosed. Unlike
		/// the Exclude modifier above, CheckClosed takes filterMeta.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeTreeList/Filter/Inactive")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeTreeList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeTreeList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		/// <summary>
		/// NotClosed and NotDead below differ only in resolver, Closed versus Dead. Both use the
		/// same BaseAsset asset-state Exclude modifier.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Default/NotClosed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Default/NotDead")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Default_NotDead(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Four registrations in this part use Default.Context.Scope as their resolver, three of
		/// them in ThemeStoryList; the modifier decides where the scope is applied. This one uses
		/// Context.Scope, Theme/Scope uses ChildrenMeAndDown and Team/Scope uses Team.Scopes.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Scope")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Context.Scope());
		}

		/// <summary>
		/// Names nested under Filter/Theme, such as Theme/AssetState and Theme/Scope, sit beside
		/// the Theme filter. This one reuses the shared closed-asset exclusion pair.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Theme/Scope pairs the same scope resolver as Filter/Scope with the ChildrenMeAndDown
		/// include modifier. That is the modifier the ThemeTreeList default scope uses with
		/// PrimaryScope.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme/Scope")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}

		/// <summary>
		/// Team uses a ThemeStoryList resolver with the Workitem.Team include modifier. Its nested
		/// Team/AssetState and Team/Scope registrations below use only shared Default resolvers.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Team")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
		}

		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Team/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Team_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Team/Scope applies the context scope through Common.Team.Scopes rather than through a
		/// work item scope modifier.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Team/Scope")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Team_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Team.Scopes.Include());
		}

		/// <summary>
		/// Timebox resolves through the ThemeStoryList Filter group and narrows with the
		/// Workitem.Timebox include modifier.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Timebox")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Timebox(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
		}

		/// <summary>
		/// Timebox/AssetState uses the timebox-state resolver and the Timebox.State.Code Exclude
		/// modifier, not the BaseAsset asset-state pair used by the other AssetState registrations.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Timebox/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.Exclude());
		}

		/// <summary>
		/// Timebox/Closed and Filter/Closed below share the ThemeStoryList.Filter.Closed resolver;
		/// only the modifier differs. Here it is Timebox.State.Code.CheckClosed, and there it is
		/// BaseAsset.AssetState.CheckClosed, both given filterMeta.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Timebox/Closed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Timebox_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
		}

		/// <summary>
		/// Status, AssetType and EffectiveAssetState all use Include modifiers from the
		/// Common.PrimaryWorkitem group, each with its own ThemeStoryList resolver.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Status")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
		}

		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Closed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}

		/// <summary>
		/// The AssetType modifier is reached through the AssetType.Clear chain before Include,
		/// unlike the other PrimaryWorkitem modifiers.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/AssetType")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
		}

		[ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/EffectiveAssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
		}

		/// <summary>
		/// The issue list's default reuses the shared closed-asset exclusion pair, like the
		/// ThemeStoryList NotClosed registration.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Default/NotClosed")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		/// <summary>
		/// Scope and Owner/Scope below resolve the same Default.Context.Scope but apply it through
		/// different modifiers: Issue.Scope here and Member.Scopes there.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Scope")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Issue.Scope.Include());
		}

		/// <summary>
		/// Owner uses an IssueList resolver with the Issue.Owner include modifier. Its nested
		/// Owner/AssetState registration below is the shared closed-asset exclusion pair.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Owner")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Owner(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Owner(filterMeta), ModifierManager.Common.Issue.Owner.Include());
		}

		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}

		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Owner/Scope")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
		}

		/// <summary>
		/// Team pairs an IssueList resolver with the Issue.Team include modifier, in the same way
		/// Owner does for owners.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/IssueList/Filter/Team")]
		internal static IFilterApplicator Planning_WorkitemPlanning_IssueList_Filter_Team(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Team(filterMeta), ModifierManager.Common.Issue.Team.Include());
		}
	}
}
