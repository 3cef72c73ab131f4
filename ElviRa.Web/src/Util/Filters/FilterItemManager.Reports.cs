/*
 * Builds the filter items for four report lists. Each factory returns a DefaultItem that joins a
 * path name, a resolver and a renderer, all made from the caller's filter metadata. The task and
 * test lists offer six filters, the story list those six plus Epic, and the theme list only Owner
 * and Closed. Each factory carries a FilterItemName attribute that repeats the path it passes to
 * its item, so the two strings are kept identical. Most renderers come from RendererManager. The
 * story-list Epic item builds its lookup renderer inline and ties that lookup's query to the story
 * list's closed resolver.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {
        internal static partial class Reports {
            internal static partial class Lists {
                /// <summary>
                /// Seven factories for the story list. Timebox, Team and Status take renderers from
                /// the story-list branch of RendererManager. Theme, Owner and Closed use renderers
                /// shared with the other lists.
                /// </summary>
                internal static class StoryList {
                    internal static class Filter {
                        /// <summary>
                        /// Both resolver and renderer come from the story-list branches of their
                        /// managers, not from a shared helper.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Timebox",
                                ResolverManager.Reports.Lists.StoryList.Filter.Timebox(filterMeta),
                                RendererManager.Reports.Lists.StoryList.Filter.Timebox(filterMeta));
                        }

                        /// <summary>
                        /// Unlike its siblings, Epic builds its renderer here: a LookupFilter with
                        /// an epic configuration whose Query is derived from the closed resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Epic")]
                        internal static IFilterItem Epic(IFilterMeta filterMeta) {
                            // Held in a local only because the constructor call below is split
                            // across several lines; it is used once, as the item's resolver.
                            IFilterResolver epicResolver = ResolverManager.Reports.Lists.StoryList.Filter.Epic(filterMeta);
                            // The same call the Closed factory makes. The epic query is therefore
                            // built from the resolver behind the story list's own closed filter,
                            // so a change to that call changes this lookup's query too.
                            IFilterResolver closed = ResolverManager.Reports.Lists.StoryList.Filter.Closed(filterMeta);

                            // QueryManager is called once, when this item is built, with the
                            // closed resolver created above. The LookupFilter receives the same
                            // filter metadata as both resolvers.
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Epic",
                                epicResolver, new LookupFilter(filterMeta,
                                    new LookupFilterConfiguration.EpicConfiguration {
                                        Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closed, filterMeta)
                                    }));
                        }

                        /// <summary>
                        /// Team takes its renderer from the story-list branch, while Theme below
                        /// uses the shared ThemeDropdownAll renderer.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Team",
                                ResolverManager.Reports.Lists.StoryList.Filter.Team(filterMeta), 
                                RendererManager.Reports.Lists.StoryList.Filter.Team(filterMeta));
                        }

                        /// <summary>
                        /// ThemeDropdownAll also renders Theme in the task and test lists, so a
                        /// change to it reaches all three.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Theme",
                                ResolverManager.Reports.Lists.StoryList.Filter.Theme(filterMeta), 
                                RendererManager.ThemeDropdownAll(filterMeta));
                        }

                        /// <summary>
                        /// OwnerLookupAll renders Owner in every list in this file.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Owner",
                                ResolverManager.Reports.Lists.StoryList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta));
                        }

                        /// <summary>
                        /// The resolver is named Status, while the renderer method is StoryStatus.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Status",
                                ResolverManager.Reports.Lists.StoryList.Filter.Status(filterMeta),
                                RendererManager.Reports.Lists.StoryList.Filter.StoryStatus(filterMeta));
                        }

                        /// <summary>
                        /// ShowClosedItems renders Closed in every list in this file. The resolver
                        /// built here comes from the same call the Epic factory uses for its query.
                        /// </summary>
                        [FilterItemName("Reports/Lists/StoryList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/StoryList/Filter/Closed",
                                ResolverManager.Reports.Lists.StoryList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta));
                        }
                    }
                }

                /// <summary>
                /// The same filters as the story list without Epic. Every resolver, and the
                /// Timebox, Team and Status renderers, come from the task-list branches.
                /// </summary>
                internal static class TaskList {
                    internal static class Filter {
                        /// <summary>
                        /// Resolver and renderer both come from the task-list branches of their
                        /// managers.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Timebox",
                                ResolverManager.Reports.Lists.TaskList.Filter.Timebox(filterMeta),
                                RendererManager.Reports.Lists.TaskList.Filter.Timebox(filterMeta));
                        }

                        /// <summary>
                        /// The renderer is specific to the task list, unlike Theme and Owner below.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Team",
                                ResolverManager.Reports.Lists.TaskList.Filter.Team(filterMeta),
                                RendererManager.Reports.Lists.TaskList.Filter.Team(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared ThemeDropdownAll renderer, paired with the task list's
                        /// own resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Theme",
                                ResolverManager.Reports.Lists.TaskList.Filter.Theme(filterMeta),
                                RendererManager.ThemeDropdownAll(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared OwnerLookupAll renderer, with the task list's own
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Owner",
                                ResolverManager.Reports.Lists.TaskList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta));
                        }

                        /// <summary>
                        /// The renderer comes from the task-list branch's StoryStatus method,
                        /// paired with the task list's Status resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Status",
                                ResolverManager.Reports.Lists.TaskList.Filter.Status(filterMeta),
                                RendererManager.Reports.Lists.TaskList.Filter.StoryStatus(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared ShowClosedItems renderer. Nothing else in the task list
                        /// reads this resolver, unlike the story list, where Epic also uses it.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TaskList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TaskList/Filter/Closed",
                                ResolverManager.Reports.Lists.TaskList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta));
                        }
                    }
                }

                /// <summary>
                /// Mirrors the task list's six filters. Every resolver, and the Timebox, Team and
                /// Status renderers, come from the test-list branches.
                /// </summary>
                internal static class TestList {
                    internal static class Filter {
                        /// <summary>
                        /// Resolver and renderer both come from the test-list branches of their
                        /// managers.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Timebox",
                                ResolverManager.Reports.Lists.TestList.Filter.Timebox(filterMeta),
                                RendererManager.Reports.Lists.TestList.Filter.Timebox(filterMeta));
                        }

                        /// <summary>
                        /// The renderer is specific to the test list.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Team",
                                ResolverManager.Reports.Lists.TestList.Filter.Team(filterMeta),
                                RendererManager.Reports.Lists.TestList.Filter.Team(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared ThemeDropdownAll renderer with the test list's own
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Theme",
                                ResolverManager.Reports.Lists.TestList.Filter.Theme(filterMeta),
                                RendererManager.ThemeDropdownAll(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared OwnerLookupAll renderer with the test list's own
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Owner",
                                ResolverManager.Reports.Lists.TestList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta));
                        }

                        /// <summary>
                        /// The renderer is the test-list branch's StoryStatus method, paired with
                        /// the test list's Status resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Status",
                                ResolverManager.Reports.Lists.TestList.Filter.Status(filterMeta),
                                RendererManager.Reports.Lists.TestList.Filter.StoryStatus(filterMeta));
                        }

                        /// <summary>
                        /// Uses the shared ShowClosedItems renderer with the test list's own
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Reports/Lists/TestList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/TestList/Filter/Closed",
                                ResolverManager.Reports.Lists.TestList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta));
                        }
                    }
                }

                /// <summary>
                /// The theme list offers only Owner and Closed. Both take shared renderers, and
                /// their resolvers come from the theme-list branch.
                /// </summary>
                internal static class ThemeList {
                    internal static class Filter {
                        /// <summary>
                        /// The resolver comes from the theme-list branch, and the renderer is the
                        /// shared OwnerLookupAll.
                        /// </summary>
                        [FilterItemName("Reports/Lists/ThemeList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/ThemeList/Filter/Owner",
                                ResolverManager.Reports.Lists.ThemeList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta));
                        }

                        /// <summary>
                        /// The resolver comes from the theme-list branch, and the renderer is the
                        /// shared ShowClosedItems.
                        /// </summary>
                        [FilterItemName("Reports/Lists/ThemeList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Reports/Lists/ThemeList/Filter/Closed",
                                ResolverManager.Reports.Lists.ThemeList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta));
                        }
                    }
                }
            }
        }
    }
}
