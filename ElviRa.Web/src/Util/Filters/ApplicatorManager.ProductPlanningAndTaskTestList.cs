/*
 * Builds the filter applicators for product-planning lists (goals, goal assignments, strategic
 * themes, the workitem tree, regression tests) and for workitem-planning lists (task/test list,
 * epic breakdown). Each static factory is tagged with an ApplicatorName path and takes an
 * IFilterMeta. It asks a ResolverManager entry to build a resolver from that metadata and wraps
 * the resolver together with a ModifierManager entry in a new applicator. Nearly all factories
 * return a DefaultApplicator holding one resolver and one modifier; the regression-test owner
 * factory returns a SwitchApplicator and the task/test Closed factory returns an
 * AssetStateApplicator. No state is kept between calls, the factories do not call one another, and
 * each call constructs a new applicator.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ApplicatorManager
    {
        /// <summary>
        /// The ApplicatorName text is the path this factory is tagged with. The goal-list priority
        /// filter pairs the list's own Priority resolver with the goal Priority Include modifier,
        /// and both are obtained when the factory runs.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalList/Filter/Priority")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Filter_Priority(IFilterMeta filterMeta)
        {
            // C# evaluates constructor arguments left to right, so the resolver is built from
            // filterMeta before the modifier is requested, and neither call is deferred to the
            // applicator.
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.GoalList.Filter.Priority(filterMeta),
                ModifierManager.Common.Goal.Priority.Include());
        }

        /// <summary>
        /// Category has the same shape as Priority: a GoalList-specific resolver that reads
        /// filterMeta, and a goal Category Include modifier that takes no arguments.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalList/Filter/Category")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.GoalList.Filter.Category(filterMeta),
                ModifierManager.Common.Goal.Category.Include());
        }

        /// <summary>
        /// Unlike the other goal-list filters, TargetedBy does not use a GoalList resolver. It
        /// takes the primary scope from the shared Default.Context resolver and feeds it to the
        /// goal TargetedBy Include modifier.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalList/Filter/TargetedBy")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Filter_TargetedBy(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Goal.TargetedBy.Include());
        }

        /// <summary>
        /// ShowAll pairs the GoalList ShowAll resolver with TargetedBy.Remove. Unlike the Include
        /// modifiers above, Remove is itself handed filterMeta, so both the resolver and the
        /// modifier receive the metadata.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalList/Filter/ShowAll")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Filter_ShowAll(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.GoalList.Filter.ShowAll(filterMeta),
                ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }

        /// <summary>
        /// The default scope for the goal-assignment list is the primary scope from context. It is
        /// paired with the ChildrenMeAndDown branch of the goal Scope modifiers rather than a plain
        /// scope Include.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Default/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Default_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Goal.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// NotDead pairs the shared Dead asset-state resolver with the BaseAsset AssetState Exclude
        /// modifier. WorkitemTreeList Default/AssetState and TaskTestList Default/DeadAssetState
        /// make the same two calls.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Default/NotDead")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Default_NotDead(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// NotClosed swaps the Dead resolver for the Closed resolver and keeps the Exclude
        /// modifier. This Closed plus Exclude pair is repeated for StrategicThemes NotClosed,
        /// WorkitemTreeList Filter/AssetState and RegressionTestList ClosedAssetState, and for
        /// every Theme, Team and Owner AssetState entry below.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Default/NotClosed")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Default_NotClosed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// This default TargetedBy entry calls exactly the same resolver and modifier as GoalList
        /// Filter/TargetedBy; only the ApplicatorName path differs.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Default/TargetedBy")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Default_TargetedBy(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.Goal.TargetedBy.Include());
        }

        /// <summary>
        /// Inactive pairs the GoalAssignmentGoalList Inactive resolver with CheckClosed, a
        /// BaseAsset AssetState modifier that, like Remove, receives filterMeta itself. The
        /// StrategicThemes, WorkitemTreeList and RegressionTestList Inactive entries follow the
        /// same pattern, each with its own resolver.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Filter_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.GoalAssignmentGoalList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Mirrors GoalList ShowAll: a list-specific ShowAll resolver paired with the TargetedBy
        /// Remove modifier, both built from the same filterMeta.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/ShowAll")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalAssignmentGoalList_Filter_ShowAll(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.GoalAssignmentGoalList.Filter.ShowAll(filterMeta),
                ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }

        /// <summary>
        /// Strategic themes are scoped like goal assignments, using the primary scope from context
        /// with a ChildrenMeAndDown Include. The modifier comes from the StrategicTheme branch
        /// instead of the Goal branch.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/StrategicThemes/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_StrategicThemes_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.PrimaryScope(filterMeta),
                ModifierManager.Common.StrategicTheme.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// ShowClosed and Inactive both end in the CheckClosed modifier; they differ only in which
        /// StrategicThemes resolver reads the metadata.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/StrategicThemes/ShowClosed")]
        internal static IFilterApplicator Planning_ProductPlanning_StrategicThemes_ShowClosed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.StrategicThemes.ShowClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Uses the same Closed plus Exclude pair as the goal-assignment NotClosed entry,
        /// registered under the strategic-theme path.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/StrategicThemes/NotClosed")]
        internal static IFilterApplicator Planning_ProductPlanning_StrategicThemes_NotClosed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/ProductPlanning/StrategicThemes/Inactive")]
        internal static IFilterApplicator Planning_ProductPlanning_StrategicThemes_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.StrategicThemes.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Default/AssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Default_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The default asset-type entry gets a multi-value resolver for primary workitems and
        /// themes and feeds it to the Context AssetType modifier. The Filter/AssetType entry uses
        /// that same modifier with a list-specific resolver.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Default/AssetType")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemAndTheme(filterMeta),
                ModifierManager.Common.Context.AssetType());
        }

        /// <summary>
        /// Under the Filter path, the tree's AssetState entry resolves Closed rather than Dead and
        /// keeps the same Exclude modifier as the default entry.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/AssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/AssetType")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.AssetType(filterMeta),
                ModifierManager.Common.Context.AssetType());
        }

        /// <summary>
        /// Timebox filtering pairs the tree's Timebox resolver with the Context Iteration modifier.
        /// Its Timebox/AssetState and Timebox/Closed children below work on timebox state codes
        /// instead of asset state.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.Timebox(filterMeta),
                ModifierManager.Common.Context.Iteration());
        }

        /// <summary>
        /// Uses the TimeboxState Closed resolver, not the AssetState one, with the Exclude modifier
        /// under Timebox.State.Code. TaskTestList Filter/Timebox/AssetState calls the same pair.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox/AssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.TimeboxState.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        /// <summary>
        /// The tree's Timebox/Closed entry reads the WorkitemTreeList Closed resolver and the
        /// state-code CheckClosed modifier, which receives filterMeta. The TaskTestList counterpart
        /// uses a different resolver together with CheckClosedAssetState.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox/Closed")]
        internal static IFilterApplicator Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Regression tests take the plain context Scope resolver, not the PrimaryScope used by the
        /// goal and theme lists, and pass it to the RegressionTest Scope Include modifier.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.RegressionTest.Scope.Include());
        }

        /// <summary>
        /// Team, Category and Status each pair a RegressionTestList-specific resolver with the
        /// matching RegressionTest Include modifier, and that modifier takes no arguments.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Team")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Team(filterMeta),
                ModifierManager.Common.RegressionTest.Team.Include());
        }

        /// <summary>
        /// The only SwitchApplicator in this set. It receives its path string again, the Owner
        /// resolver, Owners.Include as the first modifier, and then Oid.Null.Token followed by
        /// Owners.NotExists, so a second modifier is tied to the null-Oid token.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Owner")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Owner(IFilterMeta filterMeta)
        {
            // The first argument is the same string literal as the ApplicatorName above, written
            // out a second time rather than shared.
            return new SwitchApplicator("Planning/ProductPlanning/RegressionTestList/Filter/Owner",
                ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Owner(filterMeta),
                ModifierManager.Common.RegressionTest.Owners.Include(),
                Oid.Null.Token, ModifierManager.Common.RegressionTest.Owners.NotExists());
        }

        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Category")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Category(filterMeta),
                ModifierManager.Common.RegressionTest.Category.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Status")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Status(filterMeta),
                ModifierManager.Common.RegressionTest.Status.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Filter_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The default closed-state entry for regression tests reuses the Closed plus Exclude pair
        /// found in the other closed-state entries.
        /// </summary>
        [ApplicatorName("Planning/ProductPlanning/RegressionTestList/Default/ClosedAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_RegressionTestList_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The default asset type for the task/test list comes from the PrimaryWorkitemTypes
        /// multi-value resolver and the PrimaryWorkitem AssetType Include modifier.
        /// Filter/AssetType below uses the Clear.Include variant of that modifier instead.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Default/AssetType")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Default/DeadAssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The Iteration resolver comes from the Planning.IterationCommon branch rather than a
        /// TaskTestList one. It feeds the Workitem Timebox Include modifier, the same modifier that
        /// Filter/Timebox uses with a TaskTestList resolver.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Iteration")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Iteration(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// Scope here uses the plain context Scope resolver with the Context Scope modifier;
        /// EpicBreakdownList Filter/Scope makes the same two calls.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Context.Scope());
        }

        /// <summary>
        /// The Theme sub-entries, like the Team and Owner ones, combine a Closed plus Exclude state
        /// entry with a scope entry keyed off the context Scope resolver.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Theme scope uses the Workitem ChildrenMeAndDown modifier, whereas EpicFilter/Scope below
        /// uses MeAndUpAndDown with the same resolver.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        /// <summary>
        /// EffectiveAssetState pairs a TaskTestList resolver with the PrimaryWorkitem
        /// EffectiveAssetState Include modifier, which is separate from the BaseAsset AssetState
        /// modifiers used elsewhere.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_EffectiveAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.EffectiveAssetState.Include());
        }

        /// <summary>
        /// This path has no Planning prefix, unlike every other factory here. Its scope is expanded
        /// with MeAndUpAndDown on the Workitem scope modifiers.
        /// </summary>
        [ApplicatorName("EpicFilter/Scope")]
        internal static IFilterApplicator EpicFilter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.MeAndUpAndDown.Include());
        }

        /// <summary>
        /// Team pairs the TaskTestList Team resolver with the Workitem Team Include modifier; its
        /// AssetState and Scope children follow.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Team")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Team(filterMeta),
                ModifierManager.Common.Workitem.Team.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Team_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Team scope feeds the context scope to the Team.Scopes Include modifier, and the
        /// EpicBreakdownList Team/Scope entry repeats exactly that pair.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Team/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Team_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Team.Scopes.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Timebox")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Timebox(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Timebox/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Timebox_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.TimeboxState.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        /// <summary>
        /// Although tagged Timebox/Closed, this entry reads the TaskTestList AssetState resolver,
        /// the same one used by Filter/Closed and SubQuery/Default/AssetState. It pairs that
        /// resolver with CheckClosedAssetState, which also takes filterMeta.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Timebox/Closed")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Timebox_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta),
                ModifierManager.Common.Timebox.State.Code.CheckClosedAssetState(filterMeta));
        }

        /// <summary>
        /// Status, like Priority, pairs a TaskTestList resolver with a PrimaryWorkitem Include
        /// modifier.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Status")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// Priority is the one TaskTestList filter whose resolver comes from the More branch
        /// instead of the Filter branch.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Priority")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.More.Priority(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Owner/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Owner_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Owner scope passes the context scope to the Member WorksOn Include modifier rather than
        /// to a scope modifier.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Owner_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include());
        }

        /// <summary>
        /// The only AssetStateApplicator here and the only factory given no modifier; it wraps the
        /// TaskTestList AssetState resolver alone.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Closed")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Closed(IFilterMeta filterMeta)
        {
            return new AssetStateApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta));
        }

        /// <summary>
        /// Unlike Default/AssetType, this filter uses the Clear.Include chain on the
        /// PrimaryWorkitem AssetType modifier, together with the list's own AssetType resolver.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/AssetType")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// The ApplicatorName spells BackLog while the method is named Backlog; the two spellings
        /// are independent, so renaming the method leaves the attribute path unchanged. The BackLog
        /// resolver is paired with the PrimaryWorkitem ID Include modifier.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/BackLog")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Backlog(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.BackLog(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.ID.Include());
        }

        /// <summary>
        /// In the SubQuery defaults, the asset type comes from the TaskTest multi-value resolver
        /// and goes into the Workitem AssetType Include modifier, rather than the PrimaryWorkitem
        /// branch used by the outer default.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// Uses the same TaskTestList AssetState resolver as Filter/Closed, but here it is paired
        /// with the BaseAsset AssetState Include modifier rather than Exclude.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/SubQuery/Default/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_SubQuery_Default_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        /// <summary>
        /// ShowTasksAndTests supplies only the resolver side; the modifier slot is filled with
        /// ModifierManager.Null() instead of a field-specific modifier.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/SubQuery/Default/ShowTasksAndTests")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_SubQuery_Default_ShowTasksAndTests(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.ShowTasksAndTests(filterMeta),
                ModifierManager.Null());
        }

        /// <summary>
        /// The SubQuery asset-type filter uses its own SubQuery resolver and the Clear.Include
        /// chain on the Workitem AssetType modifier, just as the outer Filter/AssetType uses
        /// Clear.Include on PrimaryWorkitem.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/SubQuery/Filter/AssetType")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_SubQuery_Filter_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TaskTestList.SubQuery.Filter.AssetType(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Clear.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Context.Scope());
        }

        /// <summary>
        /// Epic breakdown team filtering is the only entry here whose modifier comes from
        /// ModifierManager.EpicBreakdown rather than ModifierManager.Common, reached through
        /// Team.Context().
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Team")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Team(filterMeta),
                ModifierManager.EpicBreakdown.Team.Context());
        }

        /// <summary>
        /// The Team/AssetState path under EpicBreakdownList uses the Closed plus Exclude pair once
        /// more.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Uses the same resolver and modifier as TaskTestList Team/Scope, registered under the
        /// epic breakdown path.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Team/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Team.Scopes.Include());
        }
    }
}
