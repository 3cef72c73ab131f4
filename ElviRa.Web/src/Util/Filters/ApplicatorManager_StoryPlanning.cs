/*
 * Defines the applicators for the story-planning copy task/test list. These cover top-level
 * defaults, filters for iteration, scope, theme, team, timebox, status, owner, closed state and
 * asset type, and a SubQuery group whose default asset types come from the TaskTest resolver.
 * Every factory returns a new DefaultApplicator built from a ResolverManager value source and a
 * ModifierManager query change. Each attribute string mirrors its method name, with slashes for
 * underscores. Some nested filter entries apply their values through modifiers on Team or Member
 * rather than on the workitem. The methods share no state.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    partial class ApplicatorManager
    {
        /// <summary>
        /// The first four entries repeat the DefectPlanning pairings for the same paths, so both
        /// copy lists share the asset-type, template-state and context-exclusion defaults.
        /// </summary>
        [ApplicatorName("StoryPlanning/CopyTaskTestList/Default/AssetType")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Default/TemplateAssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Template(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/FilterOutAssetContext")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_FilterOutAssetContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.Common.BaseAsset.ID.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/HasChildren")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_HasChildren(IFilterMeta filterMeta)
        {
            // Uses the Story children modifier where the DefectPlanning counterpart uses the
            // Defect one; both take their value from the Null resolver.
            return new DefaultApplicator(
                ResolverManager.Default.Null(filterMeta),
                ModifierManager.Common.Story.Children.Exists());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Iteration")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Iteration(IFilterMeta filterMeta)
        {
            // Iteration and Timebox both end in the Workitem Timebox Include modifier. The
            // iteration value comes from the shared Planning IterationCommon resolver, while the
            // timebox value comes from this list's own resolver.
            return new DefaultApplicator(
                ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Scope")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Scope(IFilterMeta filterMeta)
        {
            // Story-planning scope resolver, separate from the DefectPlanning one, feeding the
            // same Workitem Scope Include modifier.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Theme/AssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            // The Theme, Team and Owner AssetState entries and the SubQuery ClosedAssetState
            // default all use this pairing: the Closed asset-state resolver with the BaseAsset
            // AssetState Exclude modifier.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Theme/Scope")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            // The Theme, Team and Owner Scope entries all read Default Context Scope and differ
            // only in the modifier: Workitem Scope ChildrenMeAndDown here, Team Scopes and Member
            // WorksOn below.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Team")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Team(filterMeta),
                ModifierManager.Common.Workitem.Team.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Team/AssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Team_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Team/Scope")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Team_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Team.Scopes.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Timebox")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Timebox(filterMeta),
                ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Timebox/AssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Timebox_AssetState(IFilterMeta filterMeta)
        {
            // The timebox state uses the TimeboxState Closed resolver and the Timebox State Code
            // modifier, not the asset-state pair used by the other AssetState entries.
            return new DefaultApplicator(
                ResolverManager.Default.TimeboxState.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Timebox/Closed")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Timebox_Closed(IFilterMeta filterMeta)
        {
            // Shares the list's Closed resolver with Filter/Closed and
            // SubQuery/Filter/ClosedAssetState. Each of these passes filterMeta into a CheckClosed
            // modifier, which here works on Timebox State Code rather than BaseAsset AssetState.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Closed(filterMeta),
                ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Status")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Status(IFilterMeta filterMeta)
        {
            // Status values from this list's resolver go to the PrimaryWorkitem Status Include
            // modifier, the same modifier family as the top-level asset type.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Status(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Owner/AssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Owner_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Owner/Scope")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Owner_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Closed")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/AssetType")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_AssetType(IFilterMeta filterMeta)
        {
            // The filter-side asset types go through the PrimaryWorkitem AssetType Clear Include
            // modifier, while the Default AssetType entry uses AssetType Include without Clear.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.AssetType(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            // From here the SubQuery entries switch from PrimaryWorkitem to Workitem modifiers,
            // starting with asset types from the TaskTest resolver.
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/SubQuery/Default/ClosedAssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_SubQuery_Default_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/SubQuery/Default/DeadAssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_SubQuery_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            // With ClosedAssetState above, the SubQuery gets an Exclude for both the Closed and
            // the Dead asset-state resolvers.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Dead(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/SubQuery/Filter/AssetType")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_SubQuery_Filter_AssetType(IFilterMeta filterMeta)
        {
            // Mirrors the top-level Filter AssetType entry with the Workitem AssetType Clear
            // Include modifier and a resolver from the SubQuery group.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.SubQuery.Filter.AssetType(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Clear.Include());
        }

        [ApplicatorName("StoryPlanning/CopyTaskTestList/SubQuery/Filter/ClosedAssetState")]
        internal static IFilterApplicator StoryPlanning_CopyTaskTestList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta)
        {
            // Reuses the top-level Filter Closed resolver rather than a SubQuery one, so this
            // entry and Filter/Closed take their value from the same source.
            return new DefaultApplicator(
                ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
    }
}
