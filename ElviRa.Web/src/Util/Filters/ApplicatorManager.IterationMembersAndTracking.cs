/*
 * Maps slash-separated filter paths for the iteration planning and iteration tracking screens to
 * factory methods, each returning a new DefaultApplicator built from one resolver and one
 * modifier. The resolver is always built from the caller's IFilterMeta. The modifier receives that
 * IFilterMeta only in the CheckClosed entries; every other modifier here is built without
 * arguments. The methods keep no state and never call one another, so they can run in any order,
 * any number of times, and each call yields a separate applicator. Each ApplicatorName string
 * spells the same path as its method name, with slashes in place of underscores, and paths branch
 * by list, then by Default, Filter or SubQuery.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;


namespace ElviRa.Web.Util.Filters
{
    internal static partial class ApplicatorManager
    {
        /// <summary>
        /// For the closed toggle of the planning task/test list, filterMeta feeds both the
        /// list-specific Closed resolver and the CheckClosed modifier. CheckClosed is the only
        /// modifier in this class that takes filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Closed")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Closed(IFilterMeta filterMeta)
        {
            // C# evaluates arguments left to right, so the resolver is created before the
            // modifier. Both calls see the same filterMeta instance.
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Pairs a resolver specific to the planning TaskTestList with the PrimaryWorkitem asset
        /// type modifier reached through Clear. The Default AssetType entries call Include directly
        /// instead.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/AssetType")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// The resolver belongs to IterationPlanning, while the modifier is the shared
        /// PrimaryWorkitem.EffectiveAssetState.Include. The tracking entry of the same name keeps
        /// that modifier but swaps in its own IterationTracking resolver.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_EffectiveAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        /// <summary>
        /// This entry and the DeadAssetState entry after it share the BaseAsset Exclude modifier
        /// and differ only in the resolver, Closed versus Dead. The sub query therefore gets one
        /// exclusion per state. The same pair recurs for MemberList, NoMemberList and the tracking
        /// TaskTestList.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Dead counterpart of the entry above. Removing either entry leaves the sub query with an
        /// exclusion for only one of the two states.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The default sub-query asset type resolves the multi-value TaskTest set. It is applied
        /// with Workitem asset type Include, not the PrimaryWorkitem modifier used by the top-level
        /// filter.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// Builds the same resolver and modifier pair as the Filter/Closed entry of this list,
        /// including the top-level TaskTestList.Filter.Closed resolver rather than a SubQuery one.
        /// The two are separate methods, so editing one leaves the other unchanged.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/SubQuery/Filter/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Unlike its ClosedAssetState sibling, this entry has a resolver under the SubQuery
        /// branch. It targets Workitem rather than PrimaryWorkitem asset type, again through Clear.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/SubQuery/Filter/AssetType")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_SubQuery_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.TaskTestList.SubQuery.Filter.AssetType(filterMeta), ModifierManager.Common.Workitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// The MemberList default excludes only the Closed resolver's states. MemberList/Default
        /// has no Dead companion, unlike the SubQuery/Default branches.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Default/AssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Default_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The member group choice is resolved by an IterationPlanning MemberList resolver and
        /// applied through the Member MemberLabels modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/MemberGroup")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_MemberGroup(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.MemberList.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
        }

        /// <summary>
        /// Reuses the shared Context.Scope resolver. What the scope is matched against comes from
        /// the modifier, here Member.Scopes. Elsewhere in this class the same resolver pairs with
        /// Workitem.Scope, its ChildrenMeAndDown form, Context.Scope, Member.WorksOn and
        /// Team.Scopes.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/Scope")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        /// <summary>
        /// Resolves the combined ClosedOrDead asset state set and passes it to the
        /// Context.AssetStates modifier. One entry therefore covers both states, instead of a
        /// BaseAsset Exclude pair.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/AssetStateContext")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_AssetStateContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.ClosedOrDead(filterMeta), ModifierManager.Common.Context.AssetStates());
        }

        /// <summary>
        /// Theme/AssetState and Theme/Scope work as a pair under the Theme branch: closed states
        /// are excluded, and scope is applied through Workitem.Scope.ChildrenMeAndDown. The same
        /// two entries reappear under NoMemberList, the tracking TaskTestList and the tracking
        /// MemberList.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Same scope resolver as MemberList/Filter/Scope, but applied through the
        /// ChildrenMeAndDown form of the work item scope modifier instead of Member.Scopes.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// Mirrors the TaskTestList sub-query default pair. Closed here and Dead in the next entry
        /// are both excluded with the BaseAsset modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The resolved Theme asset type is excluded. The TaskTestList sub query instead includes a
        /// task/test set.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.Theme(filterMeta), ModifierManager.Common.Workitem.AssetType.Exclude());
        }

        /// <summary>
        /// The closed toggle for the MemberList sub query uses a dedicated
        /// MemberList.SubQuery.Filter.Closed resolver, together with CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Closed")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.MemberList.SubQuery.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The sub-query scope is applied to work items through Workitem.Scope.Include, not the
        /// member-level Member.Scopes used by MemberList/Filter/Scope.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Scope")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The Iteration resolver comes from IterationCommon and is shared by the planning and
        /// tracking lists. Here it is applied through Workitem.Timebox.Include.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Iteration")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Filter_Iteration(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// The Team resolver from TeamCommon goes through Workitem.Team.Include. Identical pairings
        /// are built for NoMemberList, the tracking TaskTestList and TaskTestPage.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Team")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// The resolver is Default.Me, but the modifier is Owners.NotExists, which is created with
        /// no arguments.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Default/NoOwners")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Default_NoOwners(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.Common.Workitem.Owners.NotExists());
        }

        /// <summary>
        /// The NoMemberList defaults repeat the Closed and Dead exclusion pair seen in the
        /// sub-query defaults, this time at the Default level.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Excludes the ThemeAndEpic multi-value set. The MemberList sub query excludes the single
        /// Theme resolver instead.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Default/AssetType")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.ThemeAndEpic(filterMeta), ModifierManager.Common.Workitem.AssetType.Exclude());
        }

        /// <summary>
        /// NoMemberList has no SubQuery entries in this class. Its filters apply work item
        /// modifiers such as Workitem.Scope.Include directly.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Scope")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// Same Theme pair as under MemberList: closed states are excluded here, and the next entry
        /// scopes with ChildrenMeAndDown.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// The closed toggle for NoMemberList uses its own NoMemberList.Filter.Closed resolver with
        /// CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Closed")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.NoMemberList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Same Iteration and Timebox pairing as the MemberList sub query. Team follows with the
        /// TeamCommon resolver.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Iteration")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Iteration(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Team")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// ShowAll is the only entry here whose modifier comes from ModifierManager.Null() rather
        /// than a ModifierManager.Common branch. Its resolver still receives filterMeta.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/CapacityList/Filter/ShowAll")]
        internal static IFilterApplicator Planning_IterationPlanning_CapacityList_Filter_ShowAll(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationPlanning.CapacityList.Filter.ShowAll(filterMeta), ModifierManager.Null());
        }

        /// <summary>
        /// Applies the shared Iteration resolver through BaseAsset.ID.Include. Every other
        /// Iteration entry in this class uses Workitem.Timebox.Include.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberSummary/Iteration")]
        internal static IFilterApplicator Planning_IterationTracking_MemberSummary_Iteration(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Common.BaseAsset.ID.Include());
        }

        /// <summary>
        /// The tracking task/test default includes PrimaryWorkitemTypes through
        /// PrimaryWorkitem.AssetType.Include. The planning TaskTestList has no top-level Default
        /// entries in this class.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Default/AssetType")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        /// <summary>
        /// The tracking TaskTestList excludes closed and dead states at the top-level Default. Its
        /// SubQuery/Default branch repeats the same exclusion pair.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Iteration and Team filters match the planning pairings exactly, through
        /// IterationCommon/Timebox and TeamCommon/Workitem.Team.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Iteration")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Iteration(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Team")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// Scope here goes through the argument-free Context.Scope modifier, not a Workitem or
        /// Member scope modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Context.Scope());
        }

        /// <summary>
        /// Theme pair for tracking: closed states are excluded, and the next entry applies scope
        /// through ChildrenMeAndDown.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// Owner/AssetState and Owner/Scope form the owner filter pair. Closed states are excluded,
        /// and the next entry applies scope through Member.WorksOn rather than Member.Scopes.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Owner/AssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Owner_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Owner_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.WorksOn.Include());
        }

        /// <summary>
        /// Status is resolved by an IterationTracking resolver and applied through
        /// PrimaryWorkitem.Status.Include. The planning lists have no Status entry in this class.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Status")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// The tracking closed toggle uses the IterationTracking.TaskTestList.Filter.Closed
        /// resolver with CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Closed")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Tracking-specific AssetType resolver, with PrimaryWorkitem asset type through Clear,
        /// matching the planning pattern.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/AssetType")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.Filter.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Uses the tracking EffectiveAssetState resolver with the same PrimaryWorkitem modifier as
        /// the planning entry.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_EffectiveAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.Filter.EffectiveAssetState(filterMeta), ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        /// <summary>
        /// Sub-query default pair for tracking: Closed and Dead are both excluded, then TaskTest is
        /// included through the Workitem asset type.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/TaskTestList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// Returns the same pair as the tracking Filter/Closed entry, reusing the top-level
        /// TaskTestList.Filter.Closed resolver. The two methods change independently.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/SubQuery/Filter/ClosedAssetState")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// A dedicated SubQuery AssetType resolver with Workitem.AssetType.Clear.Include, mirroring
        /// the planning sub query.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/SubQuery/Filter/AssetType")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_SubQuery_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.TaskTestList.SubQuery.Filter.AssetType(filterMeta), ModifierManager.Common.Workitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// The page-level Team entry repeats the TeamCommon and Workitem.Team pairing used by the
        /// list filters.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestPage/Team")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestPage_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// The nested Team/Scope path applies the shared scope resolver through
        /// Team.Scopes.Include.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestPage/Team/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestPage_Team_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Team.Scopes.Include());
        }

        /// <summary>
        /// The tracking MemberList mirrors the planning MemberList Default and Filter entries and
        /// has no SubQuery branch in this class.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/Default/AssetState")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Default_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The only tracking MemberList entry whose resolver is tracking-specific. The modifier is
        /// the same MemberLabels Include used for planning.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/MemberGroup")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_MemberGroup(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Planning.IterationTracking.MemberList.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
        }

        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        /// <summary>
        /// As in planning, ClosedOrDead goes to Context.AssetStates, so one entry covers both
        /// states.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/AssetStateContext")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_AssetStateContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.ClosedOrDead(filterMeta), ModifierManager.Common.Context.AssetStates());
        }

        /// <summary>
        /// Theme pair for the tracking MemberList, identical to the planning pair: closed states
        /// are excluded, then scope is applied through ChildrenMeAndDown.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
    }
}
