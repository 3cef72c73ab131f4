/*
 * Builds the filter applicators for the team-room list view, task board, test board and goal list,
 * one static factory method per named filter path. Each method reads nothing but the filter meta
 * it is handed, passes it to a ResolverManager resolver, and wraps that resolver with one or more
 * ModifierManager modifiers in a new DefaultApplicator or SwitchApplicator. SwitchApplicator
 * methods also pass their own path string plus Oid.Null.Token and a NotExists modifier beside the
 * Include modifier. No state is kept between calls: every call constructs a fresh applicator, so
 * the order of calls does not matter.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {
        /// <summary>
        /// Limits list-view theme choices to the room's scope and its descendants, using the same
        /// resolver and modifier pair as the task-board and test-board Theme/Scope entries.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Theme/Scope")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Theme_Scope(IFilterMeta filterMeta) {
            // The resolver supplies the team-room scope from the meta, and ChildrenMeAndDown
            // widens the match to that scope plus the scopes below it.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
            );
        }

        /// <summary>
        /// Hides closed assets from the list-view owner picker; the body matches the other
        /// ClosedAssetState entries, which all pair Default.AssetState.Closed with Exclude.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Owner/AssetState")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Owner_AssetState(IFilterMeta filterMeta) {
            // Exclude takes no meta, so the closed state from the resolver is the only value that
            // decides what is dropped.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Narrows list-view owner choices to members tied to the team-room scope through the
        /// WorksOn relation.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Owner/Scope")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Owner_Scope(IFilterMeta filterMeta) {
            // Same scope resolver as the Theme/Scope entries, but the WorksOn modifier matches
            // members rather than workitems below the scope.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.Scope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include()
            );
        }

        /// <summary>
        /// Applies the list view's status selection to the primary workitem Status attribute.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Status")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.Filter.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include()
            );
        }

        /// <summary>
        /// Lets the list view show or hide closed items; the body is identical to the
        /// SubQuery/Filter/ClosedAssetState entry below.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Closed")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Closed(IFilterMeta filterMeta) {
            // CheckClosed receives the filter meta itself, unlike Exclude, so the modifier has the
            // meta available alongside the resolver's Closed value.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.Filter.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// List-view asset-type selection; it uses the PrimaryWorkitem modifier, while the SubQuery
        /// counterpart below uses the Workitem one.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/AssetType")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_AssetType(IFilterMeta filterMeta) {
            // The Clear step in the modifier chain is part of the call path here, as opposed to
            // the Default AssetType entries, which call Include directly.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
            );
        }

        /// <summary>
        /// Default closed-state exclusion for the list-view subquery, with the same resolver and
        /// modifier as the TaskBoard and TestBoard subquery entries.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_SubQuery_Default_ClosedAssetState(
            IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Default dead-state exclusion for the list-view subquery; it differs from the closed
        /// entry above only in resolving Dead instead of Closed.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta) {
            // Dead and closed exclusions are separate applicators sharing the Exclude modifier, so
            // each state set can be named and applied on its own.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }
        /// <summary>
        /// Default asset types for the list-view subquery come from the TaskTest multi-value
        /// resolver and are matched on the Workitem asset type.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/SubQuery/Default/AssetType")]
        internal static IFilterApplicator TeamRoom_ListView_SubQuery_Default_AssetType(
            IFilterMeta filterMeta) {
            // The boards below use StoryDefectTypes or PrimaryWorkitemTypes with the
            // PrimaryWorkitem modifier instead, so changing one board's defaults leaves the others
            // alone.
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Include()
            );
        }

        /// <summary>
        /// Subquery version of the list-view closed toggle; it reuses the list view's Filter.Closed
        /// resolver instead of a SubQuery-specific one.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/SubQuery/Filter/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.Filter.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Subquery asset-type selection, read by a SubQuery-specific resolver and applied to the
        /// Workitem asset type after the Clear step.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/SubQuery/Filter/AssetType")]
        internal static IFilterApplicator TeamRoom_ListView_SubQuery_Filter_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.SubQuery.Filter.AssetType(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Clear.Include()
            );
        }

        /// <summary>
        /// Theme filter for the list view, built as a SwitchApplicator on Workitem.Theme, whereas
        /// the board Theme entries use PrimaryWorkitem.Theme.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Theme")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Theme(IFilterMeta filterMeta) {
            // Arguments are the applicator's own path, the theme resolver, the Include modifier,
            // then Oid.Null.Token paired with NotExists; every SwitchApplicator here keeps this
            // order.
            return new SwitchApplicator(
                "TeamRoom/ListView/Filter/Theme",
                ResolverManager.TeamRoom.ListView.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
            );
        }

        /// <summary>
        /// Epic filter for the list view, laid out like the Theme switch but on the Workitem.Epics
        /// relation.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Epic")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Epic(IFilterMeta filterMeta) {
            // The path string repeats the attribute value, so both must be edited together if the
            // name changes.
            return new SwitchApplicator(
                "TeamRoom/ListView/Filter/Epic",
                ResolverManager.TeamRoom.ListView.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
            );
        }

        /// <summary>
        /// Owner filter for the list view, fed by the selected participant rather than a list-view
        /// resolver.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/Owner")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_Owner(IFilterMeta filterMeta) {
            // Uses the Common Workitem Owners modifiers, with Clear before Include, while the
            // board ShowOwner entries use board-specific Owners modifiers.
            return new SwitchApplicator(
                "TeamRoom/ListView/Filter/Owner",
                ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
            );
        }

        /// <summary>
        /// Applies the list view's effective asset-state selection to the primary workitem
        /// attribute of that name.
        /// </summary>
        [ApplicatorName("TeamRoom/ListView/Filter/EffectiveAssetState")]
        internal static IFilterApplicator TeamRoom_ListView_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.ListView.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
            );
        }

        /// <summary>
        /// Task-board default asset types come from StoryDefectTypes and are matched on the primary
        /// workitem asset type.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Default/AssetType")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Default_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.StoryDefectTypes(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
            );
        }

        /// <summary>
        /// Task-board default closed exclusion, same pair as every other Default ClosedAssetState
        /// entry in this class.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Task-board default dead exclusion, the Dead counterpart of the entry above.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Default_DeadAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Task-board asset-type selection via its own resolver, applied through Clear then Include
        /// on the primary workitem.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/AssetType")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
            );
        }

        /// <summary>
        /// Highlight-owner selection on the task board, resolved separately from ShowOwner and
        /// applied to the Common Workitem Owners after Clear.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/HighlightOwner")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_HighlightOwner(IFilterMeta filterMeta) {
            // Because the resolver is TaskBoard.Filter.HighlightOwner, this does not read
            // SelectedParticipant as ShowOwner does.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.HighlightOwner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include()
            );
        }

        /// <summary>
        /// Closed exclusion for the task-board subquery, identical in body to the board's Default
        /// ClosedAssetState entry.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Dead exclusion for the task-board subquery, identical in body to the board's Default
        /// DeadAssetState entry.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Subquery show-closed toggle; it reads the board's IncludeClosed resolver, so one setting
        /// drives this, IncludeClosed and CheckClosedOwner.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/SubQuery/Filter/ShowClosed")]
        internal static IFilterApplicator TeamRoom_TaskBoard_SubQuery_Filter_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Closed exclusion attached to the task board's theme filter; the body is the same Closed
        /// plus Exclude pair used by the default entries.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Theme/AssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Theme_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Scope limit for task-board theme choices, identical to the list-view and test-board
        /// Theme/Scope entries.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Theme/Scope")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Theme_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
            );
        }

        /// <summary>
        /// Show-owner switch for the task board, using TaskBoard Owners modifiers rather than the
        /// Common Workitem ones.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/ShowOwner")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
            // The selected participant feeds the switch, with Oid.Null.Token paired to the board's
            // Owners NotExists modifier.
            return new SwitchApplicator(
                "TeamRoom/TaskBoard/Filter/ShowOwner",
                ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                ModifierManager.TaskBoard.Owners.Include(),
                Oid.Null.Token,
                ModifierManager.TaskBoard.Owners.NotExists()
            );
        }

        /// <summary>
        /// Base owner rule for closed items on the task board; the resolver is Default.True rather
        /// than any user selection.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/BaseClosedOwner")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_BaseClosedOwner(IFilterMeta filterMeta) {
            // With Default.True as resolver, what the applicator does rests on the BaseClosed
            // modifier and the meta passed to it.
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.TaskBoard.Owners.BaseClosed(filterMeta)
            );
        }

        /// <summary>
        /// Owner counterpart of the IncludeClosed toggle, pairing that resolver with the board's
        /// Owners CheckClosed modifier.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/CheckClosedOwner")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_CheckClosedOwner(IFilterMeta filterMeta) {
            // Both this and BaseClosedOwner hand the meta to their Owners modifier, so the two
            // share the same input.
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.TaskBoard.Owners.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Priority selection from the task board's More group, applied to the primary workitem
        /// Priority.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Priority")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Priority(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.More.Priority(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Priority.Include()
            );
        }

        /// <summary>
        /// Status selection from the task board's More group; the list view reads its status from
        /// Filter instead.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Status")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.More.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include()
            );
        }

        /// <summary>
        /// Include-closed toggle for the task board, applied through the BaseAsset CheckClosed
        /// modifier with the meta.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/IncludeClosed")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Theme switch for the task board, applied to PrimaryWorkitem.Theme with the same argument
        /// order as the other switches.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Theme")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Theme(IFilterMeta filterMeta) {
            // Changing this switch's path string also changes the name it carries, so it should
            // stay equal to the attribute value.
            return new SwitchApplicator(
                "TeamRoom/TaskBoard/Filter/Theme",
                ResolverManager.TeamRoom.TaskBoard.Filter.Theme(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Theme.Include(),
                Oid.Null.Token,
                ModifierManager.Common.PrimaryWorkitem.Theme.NotExists()
            );
        }

        /// <summary>
        /// Epic switch for the task board, laid out the same as the list-view Epic entry but fed by
        /// the board's resolver.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/Epic")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator(
                "TeamRoom/TaskBoard/Filter/Epic",
                ResolverManager.TeamRoom.TaskBoard.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
            );
        }

        /// <summary>
        /// Effective asset-state selection for the task board, applied to the primary workitem
        /// attribute.
        /// </summary>
        [ApplicatorName("TeamRoom/TaskBoard/Filter/EffectiveAssetState")]
        internal static IFilterApplicator TeamRoom_TaskBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TaskBoard.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
            );
        }

        /// <summary>
        /// Test-board default asset types come from PrimaryWorkitemTypes, which differs from the
        /// task board's StoryDefectTypes.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Default/AssetType")]
        internal static IFilterApplicator TeamRoom_TestBoard_Default_AssetType(IFilterMeta filterMeta) {
            // Matching is on the primary workitem asset type, as on the task board, so only the
            // resolved type set differs.
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Include()
            );
        }

        /// <summary>
        /// Test-board default closed exclusion, matching the task-board entry.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Test-board default dead exclusion, matching the task-board entry.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_Default_DeadAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Test-board asset-type selection via its own resolver, applied through Clear then
        /// Include.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/AssetType")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include()
            );
        }

        /// <summary>
        /// Highlight-owner selection for the test board, applied to the Common Workitem Owners
        /// after Clear.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/HighlightOwner")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_HighlightOwner(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.HighlightOwner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include()
            );
        }

        /// <summary>
        /// Closed exclusion for the test-board subquery, identical in body to the board default.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Dead exclusion for the test-board subquery, identical in body to the board default.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Subquery show-closed toggle fed by the test board's IncludeClosed resolver.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/SubQuery/Filter/ShowClosed")]
        internal static IFilterApplicator TeamRoom_TestBoard_SubQuery_Filter_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Closed exclusion attached to the test board's theme filter.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Theme/AssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Theme_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Scope limit for test-board theme choices, shared in body with the other two Theme/Scope
        /// entries.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Theme/Scope")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Theme_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
            );
        }

        /// <summary>
        /// Base owner rule for closed items on the test board, using TestBoard Owners modifiers and
        /// a Default.True resolver.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/BaseClosedOwner")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_BaseClosedOwner(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.TestBoard.Owners.BaseClosed(filterMeta)
            );
        }

        /// <summary>
        /// Owner counterpart of the test board's IncludeClosed toggle, through TestBoard Owners
        /// CheckClosed.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/CheckClosedOwner")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_CheckClosedOwner(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.TestBoard.Owners.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Show-owner switch for the test board, fed by the selected participant like the
        /// task-board entry.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/ShowOwner")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
            // Only the modifier group differs from the task-board ShowOwner: TestBoard Owners
            // replaces TaskBoard Owners.
            return new SwitchApplicator(
                "TeamRoom/TestBoard/Filter/ShowOwner",
                ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                ModifierManager.TestBoard.Owners.Include(),
                Oid.Null.Token,
                ModifierManager.TestBoard.Owners.NotExists()
            );
        }

        /// <summary>
        /// Include-closed toggle for the test board, through the BaseAsset CheckClosed modifier.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/IncludeClosed")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.IncludeClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Priority selection from the test board's More group.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Priority")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Priority(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.More.Priority(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Priority.Include()
            );
        }

        /// <summary>
        /// Status selection from the test board's More group.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Status")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.More.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include()
            );
        }

        /// <summary>
        /// Theme switch for the test board on PrimaryWorkitem.Theme.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Theme")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator(
                "TeamRoom/TestBoard/Filter/Theme",
                ResolverManager.TeamRoom.TestBoard.Filter.Theme(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Theme.Include(),
                Oid.Null.Token,
                ModifierManager.Common.PrimaryWorkitem.Theme.NotExists()
            );
        }

        /// <summary>
        /// Epic switch for the test board on Workitem.Epics.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/Epic")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator(
                "TeamRoom/TestBoard/Filter/Epic",
                ResolverManager.TeamRoom.TestBoard.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
            );
        }

        /// <summary>
        /// Effective asset-state selection for the test board.
        /// </summary>
        [ApplicatorName("TeamRoom/TestBoard/Filter/EffectiveAssetState")]
        internal static IFilterApplicator TeamRoom_TestBoard_Filter_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.TestBoard.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include()
            );
        }

        /// <summary>
        /// Goal list hides closed goals by default with the Closed plus Exclude pair.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Default/NotClosed")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude()
            );
        }

        /// <summary>
        /// Goal list defaults to goals in the context's primary scope and the scopes below it.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Default/Scope")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_Scope(IFilterMeta filterMeta) {
            // The scope comes from Default.Context.PrimaryScope, not the team-room Scope resolver
            // used by the board and list-view entries.
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Goal.Scope.ChildrenMeAndDown.Include()
            );
        }

        /// <summary>
        /// Same primary-scope resolver as above, but matched through the goal's TargetedBy relation
        /// instead of its Scope.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Filter/TargetedBy")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Goal.TargetedBy.Include()
            );
        }

        /// <summary>
        /// Inactive toggle for the goal list, applied through the BaseAsset CheckClosed modifier
        /// with the meta.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Filter/Inactive")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.GoalList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Priority selection for the goal list, applied to the goal's Priority attribute.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Filter/Priority")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_Priority(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.GoalList.Filter.Priority(filterMeta),
                ModifierManager.Common.Goal.Priority.Include()
            );
        }

        /// <summary>
        /// Category selection for the goal list, applied to the goal's Category attribute.
        /// </summary>
        [ApplicatorName("TeamRoom/GoalList/Filter/Category")]
        internal static IFilterApplicator TeamRoom_GoalList_Default_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.TeamRoom.GoalList.Filter.Category(filterMeta),
                ModifierManager.Common.Goal.Category.Include()
            );
        }
            
    }
}
