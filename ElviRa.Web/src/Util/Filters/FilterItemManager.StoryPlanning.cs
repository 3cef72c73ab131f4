/*
 * Builds nine filter items for the story-planning copy list. Each factory returns a DefaultItem
 * that pairs a path name with a resolver and a renderer made from the same filter metadata. Every
 * renderer comes from one RendererManager branch with no Filter level. Most resolvers come from
 * the Filter branch, but Priority reads from a More branch and TaskTestAssetType from a SubQuery
 * branch. The attribute on each factory repeats the path passed to its item, and the two strings
 * are kept identical.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {
        internal static class StoryPlanning {
            /// <summary>
            /// Factories for the story-planning copy list. Resolver paths include a Filter, More or
            /// SubQuery level, while renderer paths stop at CopyTaskTestList.
            /// </summary>
            internal static class CopyTaskTestList {
                /// <summary>
                /// Same shape as the defect-planning Scope item, but it draws on the story-planning
                /// branches of both managers.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/Scope")]
                internal static IFilterItem Scope(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Scope",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Scope(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Scope(filterMeta));
                }

                /// <summary>
                /// Resolver and renderer both come from the story-planning copy-list branches.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/Timebox")]
                internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Timebox",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Timebox(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Timebox(filterMeta));
                }

                [FilterItemName("StoryPlanning/CopyTaskTestList/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Team",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Team(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Team(filterMeta));
                }

                [FilterItemName("StoryPlanning/CopyTaskTestList/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Theme",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Theme(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Theme(filterMeta));
                }

                /// <summary>
                /// The Status renderer here comes from this list's own branch, not from a shared
                /// helper.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Status",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Status(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Status(filterMeta));
                }

                /// <summary>
                /// The only item whose resolver comes from the More branch rather than Filter.
                /// Moving it changes which resolver the item uses, though the path name stays the
                /// same.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/Priority")]
                internal static IFilterItem Priority(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Priority",
                        ResolverManager.StoryPlanning.CopyTaskTestList.More.Priority(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Priority(filterMeta));
                }

                /// <summary>
                /// The Owner renderer is taken from this list's branch rather than the shared
                /// OwnerLookupAll used in the report lists.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/Owner",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Owner(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.Owner(filterMeta));
                }

                /// <summary>
                /// The resolver comes from the Filter branch. The next item uses an AssetType
                /// resolver from the SubQuery branch instead.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/AssetType",
                        ResolverManager.StoryPlanning.CopyTaskTestList.Filter.AssetType(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.AssetType(filterMeta));
                }

                /// <summary>
                /// Pairs the SubQuery branch's AssetType resolver with its own TaskTestAssetType
                /// renderer. Its path name differs from the AssetType item above, so the two stay
                /// separate items.
                /// </summary>
                [FilterItemName("StoryPlanning/CopyTaskTestList/TaskTestAssetType")]
                internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("StoryPlanning/CopyTaskTestList/TaskTestAssetType",
                        ResolverManager.StoryPlanning.CopyTaskTestList.SubQuery.Filter.AssetType(filterMeta),
                        RendererManager.StoryPlanning.CopyTaskTestList.TaskTestAssetType(filterMeta));
                }
            }
        }
    }
}
