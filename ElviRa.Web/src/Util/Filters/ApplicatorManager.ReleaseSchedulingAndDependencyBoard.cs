/*
 * Registers named filter applicators for the planning-room release scheduling list, the release
 * scheduling goal views, and the team-room dependency board and list views. Each static method is
 * tagged with an ApplicatorName path. Given an IFilterMeta, it builds a new applicator that pairs
 * a resolver from ResolverManager, which is fed that same filterMeta, with a query modifier from
 * ModifierManager. DefaultApplicator takes just that pair. SwitchApplicator also takes its own
 * name, the null Oid token and a second, NotExists modifier. The methods share no state and never
 * call one another, so their order in this partial class has no effect.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {

        /// <summary>
        /// The modifier comes from ThemeCount and is built without filterMeta, so only the resolver
        /// sees the request's filter values. The team-room board repeats this pairing further down
        /// with its own resolver.
        /// </summary>
        [ApplicatorName("PlanningRoom/DependencyBoard/Epic/Filter/Theme_Unassigned")]
        internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_Filter_Theme_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.ThemeUnassigned(filterMeta),ModifierManager.Common.Context.ThemeCount());
        }

        /// <summary>
        /// EpicList.DefaultAssetState is one of the few modifiers here built from filterMeta. Both
        /// halves of this applicator therefore depend on the current request. The team-room Epic
        /// default uses the same modifier with a TeamRoom resolver.
        /// </summary>
        [ApplicatorName("PlanningRoom/DependencyBoard/Epic/Default/DefaultAssetState")]
        internal static IFilterApplicator PlanningRoom_DependencyBoard_Epic_DefaultAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.DependencyBoard.Epic.Default.AssetState(filterMeta),ModifierManager.EpicList.DefaultAssetState(filterMeta));
        }

        /// <summary>
        /// Default asset types go through AssetType.Include. The user-chosen AssetType filter
        /// further down uses AssetType.Clear.Include instead, so edits to one do not carry over to
        /// the other.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/DefaultAssetTypes")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_DefaultAssetTypes(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.DefaultAssetTypes(filterMeta),ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// The name string passed to SwitchApplicator repeats the ApplicatorName attribute word for
        /// word. Every SwitchApplicator in this file keeps that match, so a rename must change both
        /// strings together.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Theme")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Theme(IFilterMeta filterMeta) {
            // The arguments run name, resolver, include modifier, null Oid token, NotExists
            // modifier. The Epic, Owner and Team switches below use the same order with their own
            // modifiers.
            return new SwitchApplicator("PlanningRoom/ReleaseSchedulingList/Theme",ResolverManager.PlanningRoom.ReleaseSchedulingList.Theme(filterMeta),ModifierManager.Common.Workitem.Theme.Include(),Oid.Null.Token,ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Epic")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("PlanningRoom/ReleaseSchedulingList/Epic",ResolverManager.PlanningRoom.ReleaseSchedulingList.Epic(filterMeta),ModifierManager.Common.Workitem.Epics.Include(),Oid.Null.Token,ModifierManager.Common.Workitem.Epics.NotExists());
        }

        /// <summary>
        /// Unlike the other release scheduling switches, Owner uses Owners.Clear.Include as its
        /// include modifier rather than a plain Include.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Owner")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("PlanningRoom/ReleaseSchedulingList/Owner",ResolverManager.PlanningRoom.ReleaseSchedulingList.Owner(filterMeta),ModifierManager.Common.Workitem.Owners.Clear.Include(),Oid.Null.Token,ModifierManager.Common.Workitem.Owners.NotExists());
        }

        /// <summary>
        /// NotClosed and NotDead share the Exclude modifier. They differ only in the resolver that
        /// supplies the asset states: Closed here and Dead below.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Default/NotClosed")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Default/NotDead")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Default_NotDead(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// CalculatedScope feeds four applicators in this list: Context.Scope here, and
        /// ScheduledScopes, ChildrenMeAndDown and WorksOn for the Timebox, Theme and Owner scopes.
        /// A change to that resolver alters all four.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Scope")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.CalculatedScope(filterMeta),ModifierManager.Common.Context.Scope());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Timebox")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Timebox(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.Timebox(filterMeta),ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// Eight methods in this file have this same body, pairing the Closed resolver with the
        /// Exclude modifier. They are NotClosed, the Timebox, Team, Theme and Owner AssetState
        /// applicators, the backlog default, and the two list view filters at the end. Only the
        /// registered name tells them apart.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Timebox/AssetState")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Timebox_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Timebox/Scope")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Timebox_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.CalculatedScope(filterMeta),ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// This reuses the Inactive resolver and the filterMeta-aware CheckClosed modifier exactly
        /// as the list-level Inactive applicator does. HideEpics uses the same modifier with its
        /// own resolver.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Timebox/Inactive")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Timebox_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.Inactive(filterMeta),ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Team")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Team(IFilterMeta filterMeta) {
            return new SwitchApplicator("PlanningRoom/ReleaseSchedulingList/Team",ResolverManager.PlanningRoom.ReleaseSchedulingList.Team(filterMeta),ModifierManager.Common.Workitem.Team.Include(),Oid.Null.Token,ModifierManager.Common.Workitem.Team.NotExists());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Team/AssetState")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Team_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Team/Scope is the only scope lookup in this list that resolves through
        /// Default.Context.Scope rather than CalculatedScope, and it narrows through Team.Scopes.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Team/Scope")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Team_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta),ModifierManager.Common.Team.Scopes.Include());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Theme/AssetState")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Theme_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Theme/Scope")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Theme_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.CalculatedScope(filterMeta),ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Owner/AssetState")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Owner_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Owner/Scope")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Owner_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.CalculatedScope(filterMeta),ModifierManager.Common.Member.WorksOn.Include());
        }

        /// <summary>
        /// Status and EffectiveAssetState filter through PrimaryWorkitem modifiers, while the
        /// Theme, Epic, Owner and Team switches above use Workitem ones.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Status")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.Status(filterMeta),ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/HideEpics")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_HideEpics(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.HideEpics(filterMeta),ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/Inactive")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.Inactive(filterMeta),ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/AssetType")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.AssetType(filterMeta),ModifierManager.Common.Workitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Status and EffectiveAssetState use the same Common.PrimaryWorkitem modifiers as the
        /// team-room backlog filters of the same names. Only the resolvers differ.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseSchedulingList/EffectiveAssetState")]
        internal static IFilterApplicator PlanningRoom_ReleaseSchedulingList_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseSchedulingList.EffectiveAssetState(filterMeta),ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }     

        /// <summary>
        /// The three goal applicators take their modifiers from ModifierManager.PlanningRoom rather
        /// than Common, and none of those modifiers take filterMeta. GoalsByTeam registers
        /// ParentScope and Team, while GoalsByScope registers only ParentScope.
        /// </summary>
        [ApplicatorName("PlanningRoom/ReleaseScheduling/GoalsByTeam/ParentScope")]
        internal static IFilterApplicator PlanningRoom_ReleaseScheduling_GoalsByTeam_ParentScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.ParentScope(filterMeta),ModifierManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.ParentScope());
        }

        [ApplicatorName("PlanningRoom/ReleaseScheduling/GoalsByTeam/Team")]
        internal static IFilterApplicator PlanningRoom_ReleaseScheduling_GoalsByTeam_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.Team(filterMeta),ModifierManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.Team());
        }

        [ApplicatorName("PlanningRoom/ReleaseScheduling/GoalsByScope/ParentScope")]
        internal static IFilterApplicator PlanningRoom_ReleaseScheduling_GoalsByScope_ParentScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByScope.ParentScope(filterMeta),ModifierManager.PlanningRoom.ReleaseScheduling.GoalsByScope.ParentScope());
        }

        /// <summary>
        /// The backlog Theme switch uses PrimaryWorkitem theme modifiers, where the release
        /// scheduling Theme switch uses Workitem ones. Epic stays on Workitem.Epics in both.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/Theme")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("TeamRoom/DependencyBoard/BackLog/Filter/Theme",ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Theme(filterMeta),ModifierManager.Common.PrimaryWorkitem.Theme.Include(),Oid.Null.Token,ModifierManager.Common.PrimaryWorkitem.Theme.NotExists());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/Epic")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("TeamRoom/DependencyBoard/BackLog/Filter/Epic",ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Epic(filterMeta),ModifierManager.Common.Workitem.Epics.Include(),Oid.Null.Token,ModifierManager.Common.Workitem.Epics.NotExists());
        }

        /// <summary>
        /// Owner draws both of its modifiers from ModifierManager.PrimaryWorkitem, outside Common.
        /// Its include modifier has no Clear step, unlike the release scheduling owner switch.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/Owner")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("TeamRoom/DependencyBoard/BackLog/Filter/Owner",ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Owner(filterMeta),ModifierManager.PrimaryWorkitem.Owners.Include(),Oid.Null.Token,ModifierManager.PrimaryWorkitem.Owners.NotExists());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/Priority")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_Priority(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Priority(filterMeta),ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta),ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/Status")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Status(filterMeta),ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// Like the release scheduling AssetType filter, the backlog applies chosen asset types
        /// through a Clear.Include modifier, here on PrimaryWorkitem rather than Workitem.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Filter/AssetType")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Filter_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.AssetType(filterMeta),ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// The backlog default pairs the generic Closed resolver with the Exclude modifier. The
        /// Epic defaults on both boards use EpicList.DefaultAssetState instead.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/BackLog/Default/DefaultAssetState")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_BackLog_Default_DefaultAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Epic board filters resolve through TeamRoom.DependencyBoard.Epic.Filter and mostly apply
        /// Common Context modifiers. Each _Unassigned variant has its own resolver and modifier:
        /// StrategicThemeCount, EpicUnassigned, EpicRootUnassigned, OwnersCount or ThemeCount.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_StrategicTheme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),ModifierManager.Common.Context.StrategicTheme());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.StrategicThemeUnassigned(filterMeta),ModifierManager.Common.Context.StrategicThemeCount());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Epic")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Epic(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Epic(filterMeta),ModifierManager.Common.Context.Epic());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Epic_Unassigned")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Epic_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EpicUnassigned(filterMeta),ModifierManager.Common.Context.EpicUnassigned());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_EpicRoot(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),ModifierManager.Common.Context.EpicRoot());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EpicRootUnassigned(filterMeta),ModifierManager.Common.Context.EpicRootUnassigned());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Category")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Category(filterMeta),ModifierManager.Common.Context.Category());
        }

        /// <summary>
        /// Owner and Team on the Epic board take their modifiers from EpicList, while
        /// Owner_Unassigned uses the Common OwnersCount modifier.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Owner")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Owner(filterMeta),ModifierManager.EpicList.Owners.Context());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Owner_Unassigned")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Owner_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.OwnerUnassigned(filterMeta),ModifierManager.Common.Context.OwnersCount());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Status")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Status(filterMeta),ModifierManager.Common.Context.Status());
        }

        /// <summary>
        /// TargetTeam is the only SwitchApplicator on the Epic board, with its NotExists modifier
        /// taken from DependencyBoard.Epic.TargetTeam. The other Epic filters each apply a single
        /// modifier.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/TargetTeam")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_TargetTeam(IFilterMeta filterMeta) {
            return new SwitchApplicator("TeamRoom/DependencyBoard/Epic/Filter/TargetTeam",ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),ModifierManager.DependencyBoard.Epic.TargetTeam.Include(),Oid.Null.Token,ModifierManager.DependencyBoard.Epic.TargetTeam.NotExists());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Team")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Team(filterMeta),ModifierManager.EpicList.Team.Context());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta),ModifierManager.Common.Context.EffectiveAssetState());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Theme")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Theme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Theme(filterMeta),ModifierManager.Common.Context.Theme());
        }

        /// <summary>
        /// This uses the same ThemeCount modifier as the planning-room Theme_Unassigned applicator
        /// at the top of the file, with a TeamRoom resolver.
        /// </summary>
        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Filter/Theme_Unassigned")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_Filter_Theme_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.ThemeUnassigned(filterMeta),ModifierManager.Common.Context.ThemeCount());
        }

        [ApplicatorName("TeamRoom/DependencyBoard/Epic/Default/DefaultAssetState")]
        internal static IFilterApplicator TeamRoom_DependencyBoard_Epic_DefaultAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TeamRoom.DependencyBoard.Epic.Default.AssetState(filterMeta),ModifierManager.EpicList.DefaultAssetState(filterMeta));
        }

        /// <summary>
        /// The list view default restricts results to primary workitem types through a multi-value
        /// resolver. Closed and dead states are excluded by the two separate applicators that
        /// follow.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Default/AssetType")]
        internal static IFilterApplicator TeamRoom_ListView_Default_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        [ApplicatorName("TeamRoom/ListView/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("TeamRoom/ListView/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_Default_DeadAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// This body is identical to ClosedAssetState above; the two are registered under different
        /// names, so each can be referenced on its own.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Theme/AssetState")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Theme_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

    }
}
