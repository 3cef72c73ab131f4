/*
 * Builds named filter items for the standup dashboard boards and the iteration planning lists.
 * Each static factory takes an IFilterMeta and returns a new DefaultItem that joins three things:
 * an item name, a resolver from ResolverManager, and a renderer. The renderer comes either from
 * RendererManager or from a lookup built inline. The FilterItemName attribute repeats the name
 * string, and the nested static classes follow the slash-separated segments of that name. The
 * factories hold no fields and share no state; each passes the same filterMeta to every call it
 * makes. Most Epic factories fetch a second, closed-items resolver and hand it to QueryManager to
 * build the epic lookup's query.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;
using CoerceType = ElviRa.Web.Helper.CoerceType;

namespace ElviRa.Web.Util.Filters
{
    /// <summary>
    /// Provides factories for filter items.
    /// </summary>
    internal static partial class FilterItemManager
    {
        internal static partial class Planning
        {
            internal static partial class IterationCommon
            {
                internal static partial class StandupDashboard
                {
                    internal static partial class StoryBoard
                    {
                        internal static partial class Filter
                        {
                            /// <summary>
                            /// Story board priority item. The class path
                            /// FilterItemManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Priority
                            /// lines up segment for segment with the attribute string, a pattern
                            /// every board item here follows. The resolver comes from the
                            /// StoryBoard.More group, but the renderer comes from
                            /// StoryBoard.Filter. Someone editing this item has to look in both
                            /// groups.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Priority")]
                            static internal IFilterItem Priority(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Priority",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.More.Priority(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Priority(
                                    filterMeta)

                            );

                            /// <summary>
                            /// Closed-items toggle for the story board.
                            /// RendererManager.ShowClosedItems is the renderer for six items in
                            /// this file: the three board IncludeClosed items and the MemberList,
                            /// NoMemberList and TaskTestList Closed items. A change to it reaches
                            /// all six. Epic below calls the resolver method used here a second
                            /// time.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/IncludeClosed")]
                            static internal IFilterItem IncludeClosed(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/IncludeClosed",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter
                                    .IncludeClosed(filterMeta),

                                RendererManager.ShowClosedItems(filterMeta)

                            );

                            /// <summary>
                            /// The method is named IncludeBlocked, but the method name is not part
                            /// of the item. The attribute, the DefaultItem name and the resolver
                            /// all use ShowBlocked. The renderer is the shared
                            /// RendererManager.ShowBlocked. No other board in this file declares a
                            /// blocked item.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowBlocked")]
                            static internal IFilterItem IncludeBlocked(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowBlocked",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter
                                    .ShowBlocked(filterMeta),

                                RendererManager.ShowBlocked(filterMeta)

                            );

                            /// <summary>
                            /// Theme item. Unlike Priority above, the resolver and the renderer
                            /// both come from the same StoryBoard.Filter path, so one name
                            /// identifies both halves.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme")]
                            static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.
                                    Theme(filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Theme(
                                    filterMeta)

                            );

                            /// <summary>
                            /// Written as a block body because it needs two resolvers. The first
                            /// becomes the item's own query. The second exists only to build the
                            /// Query of the epic lookup that serves as the renderer.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic")]
                            static internal IFilterItem Epic(IFilterMeta filterMeta)
                            {
                                // Becomes DefaultItem's second argument. This is the same role the
                                // single resolver has in the expression-bodied factories above.
                                var query = ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter
                                    .Epic(filterMeta);

                                // Calls the same resolver method, with the same filterMeta, as the
                                // IncludeClosed factory. The epic lookup's query is therefore
                                // built from the story board's own closed-items resolver.
                                var closedFilter = ResolverManager.Planning.IterationCommon.StandupDashboard
                                    .StoryBoard.Filter.IncludeClosed(filterMeta);

                                // The EpicConfiguration sets only Query; its other members keep
                                // their defaults. Query comes from
                                // QueryManager.Common_Epic_ConditionallyExcludeClosed, given the
                                // closed resolver and filterMeta. The closed resolver has to be
                                // obtained before this line because it is an argument here. By
                                // contrast, the SchedulingList Epic factory leaves Query unset.
                                var result = new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration
                                    {Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(
                                        closedFilter, 
                                        filterMeta)}
                                    );

                                // Arguments follow the same order as in every other factory: name,
                                // resolver, renderer. Swapping query and result would not compile
                                // only if their types differ, so keep the order by hand.
                                return new DefaultItem(

                                    "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic",

                                    query,

                                    result

                                );
                            }

                            /// <summary>
                            /// Effective asset state item. RendererManager.EffectiveAssetState is
                            /// the renderer for StoryBoard, TaskBoard, TestBoard and TaskTestList
                            /// in this file, while each of those items takes a resolver specific to
                            /// its own board or list.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/EffectiveAssetState")]
                            static internal IFilterItem EffectiveAssetState(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/EffectiveAssetState",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.
                                    EffectiveAssetState(filterMeta),

                                RendererManager.EffectiveAssetState(filterMeta)

                            );

                            /// <summary>
                            /// Status item. Here the resolver comes from StoryBoard.Filter, whereas
                            /// the TaskBoard and TestBoard Status items take their resolvers from
                            /// their More groups.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Status")]
                            static internal IFilterItem Status(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Status",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.
                                    Status(filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.Status(
                                    filterMeta)

                            );
                        }
                    }

                    /// <summary>
                    /// A non-partial static class, so all of its members are declared in this one
                    /// block. It holds the same nine kinds of items as TestBoard below, built the
                    /// same way, with TaskBoard in every path.
                    /// </summary>
                    internal static class TaskBoard
                    {
                        /// <summary>
                        /// Supplies the Filter segment of each item name. For example,
                        /// TaskBoard.Filter.Theme corresponds to
                        /// Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme.
                        /// </summary>
                        internal static class Filter
                        {
                            /// <summary>
                            /// Asset type item. The resolver and the renderer come from matching
                            /// TaskBoard.Filter paths. The story board has no asset type item in
                            /// this file.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/AssetType")]
                            static internal IFilterItem AssetType(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/AssetType",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    AssetType(filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    AssetType(filterMeta)

                            );

                            /// <summary>
                            /// The item name uses HighlightOwner, while the method is
                            /// HightlightOwner. The renderer is built inline as a
                            /// MemberLookupFilter. Its OwnerConfiguration overrides four settings:
                            /// the label, AutoPostBack set to false, the visibility predicate name
                            /// and the script name. TestBoard's factory sets identical values, so
                            /// the two boards stay alike only if both are edited together.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/HighlightOwner")]
                            static internal IFilterItem HightlightOwner(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/HighlightOwner",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    HighlightOwner(filterMeta),

                                new MemberLookupFilter(
                                    filterMeta,
                                    new LookupFilterConfiguration.OwnerConfiguration
                                    {
                                        Label = "Dropdown'ShowOwner",
                                        AutoPostBack = false,
                                        VisiblePredicateName = "HighlightOwnerEnabled",
                                        ScriptName = "V1Next.Common.Filters.HighlightLookup"
                                    }
                                )

                            );

                            /// <summary>
                            /// Uses the same MemberLookupFilter type as HightlightOwner, but with
                            /// an OwnerConfiguration whose members all keep their defaults. The two
                            /// owner items therefore differ in their resolver and in those four
                            /// overridden settings.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner")]
                            static internal IFilterItem ShowOwner(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    ShowOwner(filterMeta),

                                new MemberLookupFilter(
                                    filterMeta,
                                    new LookupFilterConfiguration.OwnerConfiguration()
                                )

                            );

                            /// <summary>
                            /// As on the story board, the priority resolver comes from the More
                            /// group (TaskBoard.More), while the renderer comes from
                            /// TaskBoard.Filter.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Priority")]
                            static internal IFilterItem Priority(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Priority",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.More.Priority(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    Priority(filterMeta)

                            );

                            /// <summary>
                            /// Unlike StoryBoard Status, this resolver also comes from
                            /// TaskBoard.More; only the renderer is taken from TaskBoard.Filter.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Status")]
                            static internal IFilterItem Status(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Status",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.More.Status(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.Status(
                                    filterMeta)

                            );

                            /// <summary>
                            /// Task board closed-items toggle with the shared ShowClosedItems
                            /// renderer. Epic below calls this resolver method again to build its
                            /// lookup query.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/IncludeClosed")]
                            static internal IFilterItem IncludeClosed(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/IncludeClosed",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    IncludeClosed(filterMeta),

                                RendererManager.ShowClosedItems(filterMeta)

                            );

                            /// <summary>
                            /// Theme item. Both halves come from TaskBoard.Filter.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme")]
                            static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.Theme(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    Theme(filterMeta)

                            );

                            /// <summary>
                            /// Built in the same three steps as StoryBoard Epic. Every resolver
                            /// here is taken from TaskBoard, so nothing is borrowed from the story
                            /// board.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic")]
                            static internal IFilterItem Epic(IFilterMeta filterMeta)
                            {
                                // The item's own query, passed as DefaultItem's second argument.
                                var query = ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter
                                    .Epic(filterMeta);

                                // The task board's closed resolver, not the story board's. The
                                // epic query therefore depends on the resolver behind this board's
                                // IncludeClosed item.
                                var closedFilter = ResolverManager.Planning.IterationCommon.StandupDashboard
                                    .TaskBoard.Filter.IncludeClosed(filterMeta);

                                // The configuration has the same shape as on the story board: only
                                // Query is set, from the closed resolver and filterMeta.
                                var result = new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration
                                    {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(
                                            closedFilter, 
                                            filterMeta
                                        )}
                                    );

                                // Name, epic resolver and lookup, in the usual order.
                                return new DefaultItem(

                                    "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic",

                                    query,

                                    result

                                );
                            }

                            /// <summary>
                            /// Shared EffectiveAssetState renderer paired with the task board's own
                            /// resolver.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/EffectiveAssetState")]
                            static internal IFilterItem EffectiveAssetState(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/EffectiveAssetState",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TaskBoard.Filter.
                                    EffectiveAssetState(filterMeta),

                                RendererManager.EffectiveAssetState(filterMeta)

                            );
                        }
                    }

                    /// <summary>
                    /// Mirrors TaskBoard item for item. The only differences are the TestBoard
                    /// segment in names, resolver paths and renderer paths.
                    /// </summary>
                    internal static class TestBoard
                    {
                        /// <summary>
                        /// Supplies the Filter segment of the TestBoard item names, just as
                        /// TaskBoard.Filter does.
                        /// </summary>
                        internal static class Filter
                        {
                            /// <summary>
                            /// Asset type item. The resolver and renderer come from matching
                            /// TestBoard.Filter paths.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/AssetType")]
                            static internal IFilterItem AssetType(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/AssetType",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    AssetType(filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    AssetType(filterMeta)

                            );

                            /// <summary>
                            /// Carries the same four OwnerConfiguration overrides as TaskBoard's
                            /// HightlightOwner. Only the resolver, which comes from
                            /// TestBoard.Filter, differs between the two.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/HighlightOwner")]
                            static internal IFilterItem HightlightOwner(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/HighlightOwner",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    HighlightOwner(filterMeta),

                                new MemberLookupFilter(
                                    filterMeta,
                                    new LookupFilterConfiguration.OwnerConfiguration
                                    {
                                        Label = "Dropdown'ShowOwner",
                                        AutoPostBack = false,
                                        VisiblePredicateName = "HighlightOwnerEnabled",
                                        ScriptName = "V1Next.Common.Filters.HighlightLookup"
                                    }
                                )

                            );

                            /// <summary>
                            /// Default OwnerConfiguration, as on the task board. The resolver comes
                            /// from TestBoard.Filter.ShowOwner.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner")]
                            static internal IFilterItem ShowOwner(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    ShowOwner(filterMeta),

                                new MemberLookupFilter(
                                    filterMeta,
                                    new LookupFilterConfiguration.OwnerConfiguration()
                                )

                            );

                            /// <summary>
                            /// The resolver comes from TestBoard.More and the renderer from
                            /// TestBoard.Filter, the same split used for priority on the other two
                            /// boards.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Priority")]
                            static internal IFilterItem Priority(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Priority",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.More.Priority(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    Priority(filterMeta)

                            );

                            /// <summary>
                            /// As on the task board, the status resolver comes from the More group
                            /// and the renderer from Filter.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Status")]
                            static internal IFilterItem Status(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Status",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.More.Status(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.Status(
                                    filterMeta)

                            );

                            /// <summary>
                            /// Test board closed-items toggle. Its resolver method is called again
                            /// by Epic below.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/IncludeClosed")]
                            static internal IFilterItem IncludeClosed(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/IncludeClosed",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    IncludeClosed(filterMeta),

                                RendererManager.ShowClosedItems(filterMeta)
                           );

                            /// <summary>
                            /// Theme item. Both halves come from TestBoard.Filter.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme")]
                            static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.Theme(
                                    filterMeta),

                                RendererManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter
                                    .Theme(filterMeta)

                            );

                            /// <summary>
                            /// The same three-step epic build as on the other two boards, using
                            /// only TestBoard resolvers.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic")]
                            static internal IFilterItem Epic(IFilterMeta filterMeta)
                            {
                                // The item's own query.
                                var query = ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.
                                    Filter.Epic(filterMeta);

                                // The test board's closed resolver, which feeds only the lookup's
                                // Query.
                                var closedFilter = ResolverManager.Planning.IterationCommon.StandupDashboard
                                    .TestBoard.Filter.IncludeClosed(filterMeta);

                                // The same configuration as on the other boards, laid out one
                                // argument per line. Query is the only member it sets.
                                var result = new LookupFilter(
                                    filterMeta,
                                    new LookupFilterConfiguration.EpicConfiguration
                                    {
                                        Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(
                                            closedFilter, 
                                            filterMeta)
                                    }
                                );

                                // Name, epic resolver and lookup, in the usual order.
                                return new DefaultItem(

                                    "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic",

                                    query,

                                    result

                                );
                            }

                            /// <summary>
                            /// Shared EffectiveAssetState renderer paired with the test board's
                            /// resolver.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/EffectiveAssetState")]
                            static internal IFilterItem EffectiveAssetState(IFilterMeta filterMeta) => new DefaultItem(

                                "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/EffectiveAssetState",

                                ResolverManager.Planning.IterationCommon.StandupDashboard.TestBoard.Filter.
                                    EffectiveAssetState(filterMeta),

                                RendererManager.EffectiveAssetState(filterMeta)

                            );
                        }
                    }
                }
            }

            internal static partial class IterationPlanning
            {
                /// <summary>
                /// There is no nested Filter class here, so item names take the form
                /// Planning/IterationPlanning/MemberList/&lt;item&gt;. The resolvers are split
                /// between two groups: MemberGroup and Owner use MemberList.Filter, while Theme and
                /// Closed use MemberList.SubQuery.Filter.
                /// </summary>
                internal static class MemberList
                {
                    /// <summary>
                    /// Member group item. The renderer comes directly from RendererManager's
                    /// MemberList group, with no Filter segment in its path.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/MemberList/MemberGroup")]
                    static internal IFilterItem MemberGroup(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/MemberList/MemberGroup",

                        ResolverManager.Planning.IterationPlanning.MemberList.Filter
                            .MemberGroup(filterMeta),

                        RendererManager.Planning.IterationPlanning.MemberList.MemberGroup(filterMeta)

                    );

                    /// <summary>
                    /// The resolver comes from MemberList.SubQuery.Filter rather than
                    /// MemberList.Filter. Its renderer is the list's own Theme renderer.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/MemberList/Theme")]
                    static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/MemberList/Theme",

                        ResolverManager.Planning.IterationPlanning.MemberList.SubQuery.Filter.Theme(filterMeta),

                        RendererManager.Planning.IterationPlanning.MemberList.Theme(filterMeta)

                    );

                    /// <summary>
                    /// The renderer is the shared RendererManager.ShowCurrentOwners. This is the
                    /// only factory in this file that uses it; every other owner item builds a
                    /// MemberLookupFilter inline.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/MemberList/Owner")]
                    static internal IFilterItem Owner(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/MemberList/Owner",

                        ResolverManager.Planning.IterationPlanning.MemberList.Filter.Owner(filterMeta),

                        RendererManager.ShowCurrentOwners(filterMeta)

                    );

                    /// <summary>
                    /// The resolver comes from the SubQuery group, like Theme. The renderer is the
                    /// shared ShowClosedItems.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/MemberList/Closed")]
                    static internal IFilterItem Closed(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/MemberList/Closed",

                        ResolverManager.Planning.IterationPlanning.MemberList.SubQuery.Filter.Closed(filterMeta),

                        RendererManager.ShowClosedItems(filterMeta)

                    );
                }

                /// <summary>
                /// Holds only a theme item and a closed item. Both resolvers come from
                /// NoMemberList.Filter, with no SubQuery group.
                /// </summary>
                internal static class NoMemberList
                {
                    /// <summary>
                    /// Theme resolver and renderer, both from NoMemberList paths.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/NoMemberList/Theme")]
                    static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/NoMemberList/Theme",

                        ResolverManager.Planning.IterationPlanning.NoMemberList.Filter.Theme(filterMeta),

                        RendererManager.Planning.IterationPlanning.NoMemberList.Theme(filterMeta)

                    );

                    /// <summary>
                    /// Closed toggle with the shared ShowClosedItems renderer.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/NoMemberList/Closed")]
                    static internal IFilterItem Closed(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/NoMemberList/Closed",

                        ResolverManager.Planning.IterationPlanning.NoMemberList.Filter.Closed(filterMeta),

                        RendererManager.ShowClosedItems(filterMeta)

                    );
                }

                /// <summary>
                /// Most item names here have no Filter segment. The exception is Epic, whose name
                /// is .../TaskTestList/Filter/Epic even though the method sits directly in
                /// TaskTestList.
                /// </summary>
                internal static class TaskTestList
                {
                    /// <summary>
                    /// Theme item. The resolver comes from TaskTestList.Filter and the renderer
                    /// from RendererManager's TaskTestList group.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/Theme")]
                    static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/Theme",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Theme(filterMeta),

                        RendererManager.Planning.IterationPlanning.TaskTestList.Theme(filterMeta)

                    );

                    /// <summary>
                    /// The name contains Filter/Epic, while the class path is TaskTestList.Epic.
                    /// This is the only factory in the file whose name and nesting do not line up
                    /// segment for segment.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/Filter/Epic")]
                    static internal IFilterItem Epic(IFilterMeta filterMeta)
                    {
                        // The item's own query.
                        var query = 
                            ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Epic(filterMeta);

                        // Calls the Closed resolver method that the Closed factory below also
                        // calls; there is no IncludeClosed resolver in this list.
                        var closedFilter = 
                            ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Closed(filterMeta);

                        // Unlike the board epics, the query comes from
                        // Common_Epic_ConditionallyExcludeClosed_InScope, given the closed
                        // resolver and filterMeta.
                        var result = new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration
                        {
                            Query = QueryManager.Common_Epic_ConditionallyExcludeClosed_InScope(
                                closedFilter, 
                                filterMeta
                            )}
                        );

                        // Name, epic resolver and lookup, in the usual order.
                        return new DefaultItem(

                            "Planning/IterationPlanning/TaskTestList/Filter/Epic",

                            query,

                            result

                        );
                    }

                    /// <summary>
                    /// Sets CoerceAction to CoerceType.OidCollection on the OwnerConfiguration,
                    /// through the CoerceType alias declared at the top of the file. SchedulingList
                    /// Owner sets the same value; the board owner items leave it at its default.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/Owner")]
                    static internal IFilterItem Owner(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/Owner",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Owner(filterMeta),

                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration
                            {CoerceAction = CoerceType.OidCollection})

                    );

                    /// <summary>
                    /// Status item. The resolver comes from TaskTestList.Filter, and the renderer
                    /// from RendererManager's TaskTestList group.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/Status")]
                    static internal IFilterItem Status(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/Status",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Status(
                            filterMeta),

                        RendererManager.Planning.IterationPlanning.TaskTestList.Status(filterMeta)

                    );

                    /// <summary>
                    /// Asset type item. The resolver comes from TaskTestList.Filter.AssetType;
                    /// compare with TaskTestAssetType below.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/AssetType")]
                    static internal IFilterItem AssetType(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/AssetType",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.
                            AssetType(filterMeta),

                        RendererManager.Planning.IterationPlanning.TaskTestList.AssetType(filterMeta)

                    );

                    /// <summary>
                    /// Closed toggle. Its resolver method is the one Epic above also calls to build
                    /// its lookup query.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/Closed")]
                    static internal IFilterItem Closed(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/Closed",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Closed(filterMeta),

                        RendererManager.ShowClosedItems(filterMeta)

                    );

                    /// <summary>
                    /// Distinct from AssetType above. Its resolver comes from
                    /// TaskTestList.SubQuery.Filter.AssetType, and its renderer is the separate
                    /// TaskTestAssetType renderer.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/TaskTestAssetType")]
                    static internal IFilterItem TaskTestAssetType(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/TaskTestAssetType",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.SubQuery.Filter.
                            AssetType(filterMeta),

                        RendererManager.Planning.IterationPlanning.TaskTestList.
                            TaskTestAssetType(filterMeta)

                    );

                    /// <summary>
                    /// Shared EffectiveAssetState renderer paired with the list's own resolver.
                    /// </summary>
                    [FilterItemName("Planning/IterationPlanning/TaskTestList/EffectiveAssetState")]
                    static internal IFilterItem EffectiveAssetState(IFilterMeta filterMeta) => new DefaultItem(

                        "Planning/IterationPlanning/TaskTestList/EffectiveAssetState",

                        ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.
                            EffectiveAssetState(filterMeta),

                        RendererManager.EffectiveAssetState(filterMeta)

                    );
                }

                /// <summary>
                /// Holds only a Filter class with two items, so its names take the form
                /// Planning/IterationPlanning/CapacityList/Filter/&lt;item&gt;.
                /// </summary>
                internal static class CapacityList
                {
                    /// <summary>
                    /// Supplies the Filter segment of the CapacityList item names.
                    /// </summary>
                    internal static class Filter
                    {
                        /// <summary>
                        /// The item is named MemberGroup, but its renderer is MemberLabelDropdown
                        /// from the CapacityList.Filter renderer group.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/CapacityList/Filter/MemberGroup")]
                        static internal IFilterItem MemberGroup(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/CapacityList/Filter/MemberGroup",

                            ResolverManager.Planning.IterationPlanning.CapacityList.Filter.MemberGroup(filterMeta),

                            RendererManager.Planning.IterationPlanning.CapacityList.Filter.
                                MemberLabelDropdown(filterMeta)

                        );

                        /// <summary>
                        /// Show-all item. The resolver and renderer both come from
                        /// CapacityList.Filter paths.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/CapacityList/Filter/ShowAll")]
                        static internal IFilterItem ShowAll(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/CapacityList/Filter/ShowAll",

                            ResolverManager.Planning.IterationPlanning.CapacityList.Filter.ShowAll(filterMeta),

                            RendererManager.Planning.IterationPlanning.CapacityList.Filter.ShowAll(filterMeta)

                        );
                    }
                }

                internal static partial class SchedulingList
                {
                    internal static partial class Filter
                    {
                        /// <summary>
                        /// Timebox item. The resolver comes from SchedulingList.Filter, while the
                        /// renderer path has no Filter segment.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Timebox")]
                        static internal IFilterItem Timebox(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/SchedulingList/Filter/Timebox",

                            ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.
                                Timebox(filterMeta),

                            RendererManager.Planning.IterationPlanning.SchedulingList.Timebox(
                                filterMeta)

                        );

                        /// <summary>
                        /// Team item. As with Timebox, the resolver comes from
                        /// SchedulingList.Filter and the renderer from the list's own group.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Team")]
                        static internal IFilterItem Team(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/SchedulingList/Filter/Team",

                            ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.
                                Team(filterMeta),

                            RendererManager.Planning.IterationPlanning.SchedulingList.Team(filterMeta)

                        );

                        /// <summary>
                        /// Theme item, built the same way as the two items above.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Theme")]
                        static internal IFilterItem Theme(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/SchedulingList/Filter/Theme",

                            ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Theme(
                                filterMeta),

                            RendererManager.Planning.IterationPlanning.SchedulingList.Theme(filterMeta)

                        );

                        /// <summary>
                        /// Unlike every other Epic factory here, this one fetches no closed
                        /// resolver. It builds the LookupFilter from an EpicConfiguration with all
                        /// members at their defaults, so its Query is never set.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Epic")]
                        static internal IFilterItem Epic(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/SchedulingList/Filter/Epic",

                            ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.
                                Epic(filterMeta),

                            new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration())

                        );

                        /// <summary>
                        /// Owner lookup with CoerceAction set to OidCollection, the same
                        /// configuration as TaskTestList Owner, paired with SchedulingList's own
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Owner")]
                        static internal IFilterItem Owner(IFilterMeta filterMeta) => new DefaultItem(

                            "Planning/IterationPlanning/SchedulingList/Filter/Owner",

                            ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.
                                Owner(filterMeta),

                            new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration
                                {CoerceAction = CoerceType.OidCollection})

                        );
                    }
                }
            }
        }
    }
}
