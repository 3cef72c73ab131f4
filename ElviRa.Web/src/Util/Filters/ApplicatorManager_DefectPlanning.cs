/*
 * Builds the filter applicators for the defect-planning copy task/test list. Each factory here
 * hands filterMeta to a ResolverManager entry for the value side, picks a ModifierManager entry
 * for the query change, and wraps the two in a new DefaultApplicator on every call. Each attribute
 * string mirrors its method name, with slashes in place of underscores. The methods keep no state
 * and never call each other, so they can be used in any order. The SubQuery entries use Workitem
 * modifiers, while the top-level entries use PrimaryWorkitem, BaseAsset and Defect ones.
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
        /// Same resolver and modifier pairing as the StoryPlanning entry with the same path, so
        /// changing only one of them makes the two copy lists diverge.
        /// </summary>
        [ApplicatorName("DefectPlanning/CopyTaskTestList/Default/AssetType")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta),
                ModifierManager.Common.PrimaryWorkitem.AssetType.Include());
        }

        [ApplicatorName("DefectPlanning/CopyTaskTestList/Default/TemplateAssetState")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Template(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        /// <summary>
        /// Takes the asset from the context and feeds it to the BaseAsset ID Exclude modifier, the
        /// only Exclude in this file.
        /// </summary>
        [ApplicatorName("DefectPlanning/CopyTaskTestList/FilterOutAssetContext")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_FilterOutAssetContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.Common.BaseAsset.ID.Exclude());
        }

        /// <summary>
        /// Differs from the StoryPlanning HasChildren entry only in using the Defect children
        /// modifier instead of the Story one; both take their value from the Default Null resolver.
        /// </summary>
        [ApplicatorName("DefectPlanning/CopyTaskTestList/HasChildren")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_HasChildren(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Null(filterMeta),
                ModifierManager.Common.Defect.Children.Exists());
        }

        [ApplicatorName("DefectPlanning/CopyTaskTestList/Filter/Scope")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.DefectPlanning.CopyTaskTestList.Filter.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("DefectPlanning/CopyTaskTestList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// The one entry here that also passes filterMeta to the modifier: CheckClosed receives it
        /// alongside the DefectPlanning Closed resolver.
        /// </summary>
        [ApplicatorName("DefectPlanning/CopyTaskTestList/SubQuery/Filter/ClosedAssetState")]
        internal static IFilterApplicator DefectPlanning_CopyTaskTestList_SubQuery_Filter_ClosedAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.DefectPlanning.CopyTaskTestList.Filter.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
    }
}
