/*
 * Builds the filter applicators used by the standup dashboard, for the team scope and for the task
 * board, test board and story board, each from the filter metadata it is given. Every factory
 * passes filterMeta to a resolver from ResolverManager and pairs that resolver's result with a
 * modifier from ModifierManager. Most wrap the pair in a DefaultApplicator; the ShowOwner, Theme
 * and Epic filters use a SwitchApplicator, which also carries Oid.Null.Token together with a
 * NotExists modifier. The methods share no state, and each call builds a new applicator. Each
 * ApplicatorName string matches its method name, with slashes where the method name has
 * underscores.
 */
namespace ElviRa.Web.Util.Filters
{
    internal static partial class ApplicatorManager
    {
        /// <summary>
        /// Team scope takes the current context scope from Context.Scope and applies it through the
        /// team Scopes Include modifier. The Theme/Scope entries further down resolve the same
        /// context scope but apply it through the work-item ChildrenMeAndDown modifier, so the two
        /// kinds of scope entry are not interchangeable.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/Team/Scope")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_Team_Scope(Web.Filters.IFilterMeta filterMeta)
        {
            // Only the resolver receives filterMeta here; the Include modifier is built without
            // arguments, as are the other Include and Exclude modifiers in this class.
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Team.Scopes.Include());
        }

        /// <summary>
        /// The task board's default type filter resolves the multi-value StoryDefectTypes set and
        /// includes it with plain Include. The test board default at its own entry resolves
        /// PrimaryWorkitemTypes instead, so each board's default must be edited on its own.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Default/AssetType")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Default_AssetType(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.StoryDefectTypes(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        /// <summary>
        /// Default closed-state exclusion for the task board: the resolved closed states go to the
        /// BaseAsset AssetState Exclude modifier. The same resolver and modifier pair appears under
        /// several other keys in this class, and each key builds its own instance, so editing one
        /// entry leaves the others unchanged.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Default/ClosedAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Default_ClosedAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Same shape as the closed-state default above, but the resolver supplies dead states, so
        /// that both closed and dead states can be excluded by default under two separate keys.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Default/DeadAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Default_DeadAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The user-chosen type filter uses the task board's own AssetType resolver and the
        /// Clear.Include chain, whereas the default type entry above uses Include without Clear.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/AssetType")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_AssetType(Web.Filters.IFilterMeta filterMeta)
        {
            // The resolver is reached through the board-specific path
            // Planning.IterationCommon.StandupDashboard.TaskBoard.Filter, unlike the defaults,
            // which use ResolverManager.Default.
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Owner highlighting resolves the chosen owner through the task board resolver and applies
        /// it with Common Workitem Owners Clear.Include, not the TaskBoard Owners modifiers that
        /// ShowOwner uses below.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/HighlightOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_HighlightOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.HighlightOwner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include());
        }

        /// <summary>
        /// The sub-query defaults repeat the board-level closed and dead exclusions under their own
        /// SubQuery keys; both use Default.AssetState resolvers and the same Exclude modifier as
        /// the entries at the top of the task board.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/SubQuery/Default/ClosedAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_SubQuery_Default_ClosedAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Dead-state counterpart of the sub-query closed-state entry above, built from the same
        /// parts as the board-level DeadAssetState entry.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/SubQuery/Default/DeadAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_SubQuery_Default_DeadAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// ShowClosed builds the same resolver and modifier pair as the IncludeClosed entry further
        /// down. CheckClosed is one of the modifiers that is also handed filterMeta, so both halves
        /// of this applicator see the same metadata.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/SubQuery/Filter/ShowClosed")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_SubQuery_Filter_ShowClosed(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Theme/AssetState excludes only the closed states resolved by Default.AssetState.Closed;
        /// no dead-state entry exists under the Theme key in this class.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme/AssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme_AssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Resolves the context scope as the team entry does, but applies it with Workitem Scope
        /// ChildrenMeAndDown Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme/Scope")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme_Scope(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// ShowOwner is a SwitchApplicator. Its first argument repeats the attribute's name string,
        /// so renaming one without the other leaves them different. The resolved owner is paired
        /// with TaskBoard Owners Include, and Oid.Null.Token is paired with TaskBoard Owners
        /// NotExists.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_ShowOwner(Web.Filters.IFilterMeta filterMeta)
        {
            // Argument order is: name, resolver, modifier for the resolved value, the
            // Oid.Null.Token value, then the modifier paired with that token. The Theme and Epic
            // switches below keep the same order.
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner", ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.ShowOwner(filterMeta), ModifierManager.TaskBoard.Owners.Include(), Oid.Null.Token, ModifierManager.TaskBoard.Owners.NotExists());
        }

        /// <summary>
        /// The resolver is Default.True, so the resolved side does not come from any board
        /// selection. The TaskBoard Owners BaseClosed modifier is the part that receives
        /// filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/BaseClosedOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_BaseClosedOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.TaskBoard.Owners.BaseClosed(filterMeta));
        }

        /// <summary>
        /// CheckClosedOwner shares the IncludeClosed resolver with the IncludeClosed entry but
        /// applies it through TaskBoard Owners CheckClosed, which also gets filterMeta, rather than
        /// through the BaseAsset state modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/CheckClosedOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_CheckClosedOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.IncludeClosed(filterMeta), ModifierManager.TaskBoard.Owners.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The key is under Filter, but the resolver comes from the task board's More group; a
        /// rename of either side must keep the ApplicatorName string as it is.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Priority")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Priority(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.More.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        /// <summary>
        /// Status follows the Priority pattern: the resolver comes from TaskBoard.More and the
        /// modifier is Common PrimaryWorkitem Status Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Status")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Status(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.More.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// IncludeClosed pairs the task board IncludeClosed resolver with BaseAsset AssetState
        /// CheckClosed, which receives filterMeta as well.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/IncludeClosed")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_IncludeClosed(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The theme switch pairs the resolved theme with PrimaryWorkitem Theme Include and pairs
        /// Oid.Null.Token with Theme NotExists, in the same argument order as ShowOwner.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme", ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.Theme(filterMeta), ModifierManager.Common.PrimaryWorkitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.PrimaryWorkitem.Theme.NotExists());
        }

        /// <summary>
        /// The epic switch has the same shape as the theme switch, but uses the Common Workitem
        /// Epics modifiers rather than the PrimaryWorkitem ones.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Epic(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic", ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.Epic(filterMeta), ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Epics.NotExists());
        }

        /// <summary>
        /// Effective asset state takes the task board's own resolver and applies it with
        /// PrimaryWorkitem EffectiveAssetState Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/EffectiveAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_EffectiveAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        /// <summary>
        /// The test board's default type filter resolves PrimaryWorkitemTypes, not the
        /// StoryDefectTypes set used by the task board default, and includes it with the same plain
        /// Include modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Default/AssetType")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Default_AssetType(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        /// <summary>
        /// Test board closed-state default, built from the same resolver and Exclude modifier as
        /// the task board's.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Default/ClosedAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Default_ClosedAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Dead-state default for the test board, matching the task board's DeadAssetState entry.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Default/DeadAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Default_DeadAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Same shape as the task board type filter, but the resolver is taken from the TestBoard
        /// path.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/AssetType")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_AssetType(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Owner highlighting on the test board uses the TestBoard resolver with the Common
        /// Workitem Owners Clear.Include modifier, as the task board does.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/HighlightOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_HighlightOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.HighlightOwner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include());
        }

        /// <summary>
        /// Effective asset state on the test board, taken from the TestBoard resolver.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/EffectiveAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_EffectiveAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        /// <summary>
        /// The test board sub-query keeps its own closed and dead exclusions, built from the
        /// Default resolvers and the Exclude modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/SubQuery/Default/ClosedAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_SubQuery_Default_ClosedAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Dead-state counterpart of the test board sub-query closed entry.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/SubQuery/Default/DeadAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_SubQuery_Default_DeadAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// ShowClosed for the test board sub-query builds the same pair as the test board
        /// IncludeClosed entry, using the TestBoard IncludeClosed resolver and the CheckClosed
        /// modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/SubQuery/Filter/ShowClosed")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_SubQuery_Filter_ShowClosed(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The theme asset-state entry excludes closed states only, as on the task board.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme/AssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme_AssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The test board theme scope applies the context scope with ChildrenMeAndDown, matching
        /// the task board's Theme/Scope entry.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme/Scope")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme_Scope(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// Owner modifiers here come from ModifierManager.TestBoard, not TaskBoard. The resolver is
        /// still Default.True, and filterMeta reaches the BaseClosed modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/BaseClosedOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_BaseClosedOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.TestBoard.Owners.BaseClosed(filterMeta));
        }

        /// <summary>
        /// CheckClosedOwner on the test board combines the TestBoard IncludeClosed resolver with
        /// TestBoard Owners CheckClosed.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/CheckClosedOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_CheckClosedOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.IncludeClosed(filterMeta), ModifierManager.TestBoard.Owners.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The test board ShowOwner switch repeats its key as the first argument. It uses TestBoard
        /// Owners Include for the resolved value and TestBoard Owners NotExists for Oid.Null.Token.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_ShowOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner", ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.ShowOwner(filterMeta), ModifierManager.TestBoard.Owners.Include(), Oid.Null.Token, ModifierManager.TestBoard.Owners.NotExists());
        }

        /// <summary>
        /// Priority on the test board reads from TestBoard.More, although its key is under Filter.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Priority")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Priority(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.More.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        /// <summary>
        /// Status on the test board reads from TestBoard.More, paired with PrimaryWorkitem Status
        /// Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Status")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Status(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.More.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// IncludeClosed on the test board pairs the TestBoard resolver with the BaseAsset state
        /// CheckClosed modifier, which receives filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/IncludeClosed")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_IncludeClosed(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The test board theme switch differs from the task board one only in its key and in the
        /// TestBoard resolver path.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme", ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.Theme(filterMeta), ModifierManager.Common.PrimaryWorkitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.PrimaryWorkitem.Theme.NotExists());
        }

        /// <summary>
        /// The test board epic switch uses the Workitem Epics Include and NotExists modifiers, with
        /// Oid.Null.Token selecting the second one.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Epic(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic", ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.Epic(filterMeta), ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Epics.NotExists());
        }

        /// <summary>
        /// Story board closed-state default: the same Closed resolver and Exclude modifier used by
        /// the other boards.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Default/ClosedAssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Default_ClosedAssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The key ends in NotDead rather than DeadAssetState, but the applicator is built from the
        /// same Dead resolver and Exclude modifier as the other boards' dead-state defaults.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Default/NotDead")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Default_NotDead(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Story board priority reads from StoryBoard.More and is included with the Common
        /// PrimaryWorkitem Priority modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Priority")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Priority(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.More.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        /// <summary>
        /// Closed-only exclusion under the story board's Theme key, as on the other two boards.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme/AssetState")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme_AssetState(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Story board theme scope, the context scope applied through ChildrenMeAndDown Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme/Scope")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme_Scope(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// The story board type filter uses the StoryBoard resolver and the Clear.Include chain.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/AssetType")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_AssetType(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Story board owner highlighting, the StoryBoard resolver with Workitem Owners
        /// Clear.Include.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_HighlightOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.HighlightOwner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include());
        }

        /// <summary>
        /// ThresholdExceeded is the only entry here whose modifier ends in Clear() with no Include
        /// or Exclude step. The resolved value comes from the StoryBoard ThresholdExceeded
        /// resolver.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_ThresholdExceeded(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.ThresholdExceeded(filterMeta), ModifierManager.Common.ThresholdExceeded.Clear());
        }

        /// <summary>
        /// Story board ShowOwner takes its owner modifiers from ModifierManager.PrimaryWorkitem,
        /// not from Common, TaskBoard or TestBoard. Oid.Null.Token is again paired with the
        /// NotExists modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_ShowOwner(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.ShowOwner(filterMeta), ModifierManager.PrimaryWorkitem.Owners.Include(), Oid.Null.Token, ModifierManager.PrimaryWorkitem.Owners.NotExists());
        }

        /// <summary>
        /// Story board IncludeClosed pairs the StoryBoard resolver with BaseAsset AssetState
        /// CheckClosed, which receives filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/IncludeClosed")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_IncludeClosed(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// ShowBlocked pairs the StoryBoard ShowBlocked resolver with Blocked.ShowPrimaryWorkitem,
        /// which is also handed filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowBlocked")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_ShowBlocked(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.DefaultApplicator(ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.ShowBlocked(filterMeta), ModifierManager.Common.PrimaryWorkitem.Blocked.ShowPrimaryWorkitem(filterMeta));
        }

        /// <summary>
        /// The story board theme switch has the same argument order as the other theme switches:
        /// key, StoryBoard resolver, Theme Include, Oid.Null.Token, Theme NotExists.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme")]
        internal static Web.Filters.IFilterApplicator Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme(Web.Filters.IFilterMeta filterMeta)
        {
            return new Web.Filters.Applicators.SwitchApplicator("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Theme(filterMeta), ModifierManager.Common.PrimaryWorkitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.PrimaryWorkitem.Theme.NotExists());
        }
    }
}
