/*
 * Builds a lookup from profile path strings to factory delegates once, then uses it to turn a path
 * plus an IFilterMeta into a ready IFilterItem. The static constructor reflects over every type in
 * the executing assembly. It picks each static method that carries FilterItemNameAttribute and
 * wraps it as a Func keyed by the attribute's ProfilePath. CreateFilterItem only reads that table.
 * The nested TeamRoom classes supply factories: each pairs a resolver from ResolverManager with a
 * renderer (from RendererManager or a lookup filter configured inline) inside a new
 * Items.DefaultItem, whose name repeats the attribute path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using Items = ElviRa.Web.Filters.Items;

namespace ElviRa.Web.Util.Filters {
    /// <summary>
    /// Maintains a central collection of <see cref="Func{T, TResult}"/> mappings 
    /// to be used to create <see cref="IFilterItem"/> objects at runtime.
    /// </summary>
    internal static partial class FilterItemManager {
        /// <summary>
        /// Keys use the default string comparer, so lookups are ordinal and case-sensitive:
        /// "TeamRoom/ListView/Theme" and "teamroom/listview/theme" are different keys. The table is
        /// written only in the static constructor and only read afterwards, so concurrent
        /// CreateFilterItem calls never write to it.
        /// </summary>
        private static readonly IDictionary<string, Func<IFilterMeta, IFilterItem>> _filterItemIndex;

        /// <summary>
        /// The runtime runs this once, before the first use of the class. If anything inside
        /// throws, such as a duplicate path or a tagged method whose signature does not fit the
        /// delegate, the failure surfaces as TypeInitializationException. Every later use of
        /// FilterItemManager then fails the same way.
        /// </summary>
        static FilterItemManager() {
            _filterItemIndex = new Dictionary<string, Func<IFilterMeta, IFilterItem>>();

            // GetTypes returns nested types as separate entries, so methods inside
            // TeamRoom.StoryBoard, TeamRoom.TaskBoard.Filter and the like are each found on their
            // own declaring type. NonPublic is needed because the factories are internal.
            // Registration depends on the attribute alone: a static method anywhere in this
            // assembly tagged with FilterItemNameAttribute joins the index, and its class or
            // method name plays no part. If a type in the assembly cannot be loaded, GetTypes
            // throws ReflectionTypeLoadException and initialization fails.
            var methodIndex = from type in Assembly.GetExecutingAssembly().GetTypes()
                              from methodInfo in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                              let attribute = methodInfo.GetCustomAttribute<FilterItemNameAttribute>()
                              where attribute != null
                              select new KeyValuePair<string, MethodInfo>(attribute.ProfilePath, methodInfo);

            // Enumerating the deferred LINQ query here is what actually runs the reflection scan.
            foreach (var method in methodIndex) {
                // CreateDelegate binds the static method directly, so a tagged method must take
                // one IFilterMeta and return an IFilterItem-compatible reference. Any other
                // signature throws ArgumentException here, which aborts the whole type
                // initialization rather than skipping that one method.
                Func<IFilterMeta, IFilterItem> factory = (Func<IFilterMeta, IFilterItem>)Delegate.CreateDelegate(typeof(Func<IFilterMeta, IFilterItem>), method.Value);
                // Add is used rather than the indexer, so two methods tagged with the same
                // ProfilePath throw instead of one silently replacing the other in whatever order
                // reflection happened to return them.
                _filterItemIndex.Add(method.Key, factory);
            }
        }

        /// <summary>
        /// Each factory constructs a fresh DefaultItem, so this returns a new item on every call;
        /// only the delegates are shared. For example, "TeamRoom/ListView/Closed" finds the
        /// ListView.Closed delegate and returns an item built from the ListView Closed resolver and
        /// the ShowClosedItems renderer. A null name makes TryGetValue throw ArgumentNullException
        /// rather than return null.
        /// </summary>
        internal static IFilterItem CreateFilterItem(string name, IFilterMeta filterMeta) {
            Func<IFilterMeta, IFilterItem> factory;

            if (_filterItemIndex.TryGetValue(name, out factory)) {
                // filterMeta is handed to the factory without any null check here.
                return factory(filterMeta);
            }

            // An unknown or misspelled path, including one that differs only in case, yields null
            // rather than an exception, so callers must check the result.
            return null;
        }

        internal static partial class TeamRoom {

            /// <summary>
            /// Every factory below follows one pattern. The first DefaultItem argument repeats the
            /// attribute's path, and the second and third are a resolver and a renderer, both built
            /// from the same filterMeta. Keep that string identical to the attribute when editing:
            /// the index key comes from the attribute, while the item carries its own copy of the
            /// name. Method names are not used for lookup, which is why IncludeBlocked or
            /// HightlightOwner can differ from their paths.
            /// </summary>
            [FilterItemName("TeamRoom/Iteration")]
            internal static IFilterItem Iteration(IFilterMeta filterMeta) {
                return new Items.DefaultItem(
                        "TeamRoom/Iteration",
                        ResolverManager.TeamRoom.Iteration(filterMeta),
                        RendererManager.TeamRoom.Iteration(filterMeta)
                    );
            }

            /// <summary>
            /// These paths include a Filter segment even though this class has no nested Filter
            /// class, so C# nesting and path shape need not match.
            /// </summary>
            internal static class StoryBoard {

                [FilterItemName("TeamRoom/StoryBoard/Filter/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/AssetType",
                            ResolverManager.TeamRoom.StoryBoard.Filter.AssetType(filterMeta),
                            RendererManager.TeamRoom.StoryBoard.Filter.AssetType(filterMeta)
                        );
                }

                /// <summary>
                /// Instead of a RendererManager renderer, a MemberLookupFilter is configured inline
                /// with a label, AutoPostBack off, a visibility predicate name and a script name.
                /// The TaskBoard and TestBoard HighlightOwner items repeat these four settings
                /// exactly; change all three together to keep them alike.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/HighlightOwner")]
                internal static IFilterItem HighlightOwner(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/HighlightOwner",
                            ResolverManager.TeamRoom.StoryBoard.Filter.HighlightOwner(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() {
                                Label = "Dropdown'ShowOwner",
                                AutoPostBack = false,
                                VisiblePredicateName = "HighlightOwnerEnabled",
                                ScriptName = "V1Next.Common.Filters.HighlightLookup"
                            })
                        );
                }

                /// <summary>
                /// The resolver comes from the StoryBoard.Filter hierarchy, but the renderer comes
                /// from a flat RendererManager method.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/ThresholdExceeded")]
                internal static IFilterItem ThresholdExceeded(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/ThresholdExceeded",
                            ResolverManager.TeamRoom.StoryBoard.Filter.ThresholdExceeded(filterMeta),
                            RendererManager.StoryboardThresholdExceeded(filterMeta)
                        );
                }

                /// <summary>
                /// The owner is resolved through the shared TeamRoom.SelectedParticipant resolver,
                /// as on the other boards' ShowOwner items. Among the ShowOwner items, only this
                /// one sets ShouldNotRefreshBoardOnApplyFilter and a CallbackFunctionOnApplyFilter.
                /// The callback is a plain string holding a script call with values, operation and
                /// gadgetID arguments.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/ShowOwner")]
                internal static IFilterItem ShowOwner(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/ShowOwner",
                            ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() {
                                ShouldNotRefreshBoardOnApplyFilter = true,
                                CallbackFunctionOnApplyFilter = "V1Next.Gadgets.Storyboard.OwnerFilterHandler(values, operation, gadgetID)"
                            })
                        );
                }

                /// <summary>
                /// The resolver comes from the More branch while the renderer comes from Filter.
                /// The IterationPlanningBoard and TaskBoard Priority items are split the same way.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/Priority")]
                internal static IFilterItem Priority(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/Priority",
                            ResolverManager.TeamRoom.StoryBoard.More.Priority(filterMeta),
                            RendererManager.TeamRoom.StoryBoard.Filter.Priority(filterMeta)
                        );
                }

                /// <summary>
                /// ShowClosedItems is one renderer shared by the closed toggles of StoryBoard,
                /// IterationPlanningBoard, ListView and TaskBoard, and by the IssueList Inactive
                /// item.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/IncludeClosed")]
                internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/IncludeClosed",
                            ResolverManager.TeamRoom.StoryBoard.Filter.IncludeClosed(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta)
                        );
                }

                /// <summary>
                /// The method name and the path differ here: lookups must use
                /// "TeamRoom/StoryBoard/Filter/ShowBlocked", never IncludeBlocked.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/ShowBlocked")]
                internal static IFilterItem IncludeBlocked(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/ShowBlocked",
                            ResolverManager.TeamRoom.StoryBoard.Filter.ShowBlocked(filterMeta),
                            RendererManager.ShowBlocked(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/StoryBoard/Filter/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/Theme",
                            ResolverManager.TeamRoom.StoryBoard.Filter.Theme(filterMeta),
                            RendererManager.TeamRoom.StoryBoard.Filter.Theme(filterMeta)
                        );
                }

                /// <summary>
                /// This is the factory shape that builds two resolvers. The board's own
                /// IncludeClosed resolver is created alongside the epic resolver and handed to
                /// QueryManager to build the query behind the epic lookup list. Only the epic
                /// resolver is stored in the DefaultItem. IterationPlanningBoard, ListView and
                /// TaskBoard repeat this shape, each passing its own closed resolver.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    var epicResolver = ResolverManager.TeamRoom.StoryBoard.Filter.Epic(filterMeta);
                    // Both resolvers must exist before the item is built, because the closed one
                    // goes into the query while the epic one goes into the item.
                    var closedFilterResolver = ResolverManager.TeamRoom.StoryBoard.Filter.IncludeClosed(filterMeta);

                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/Epic",
                            epicResolver,
                            new LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration() {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closedFilterResolver, filterMeta)
                            })
                        );
                }

                /// <summary>
                /// One flat EffectiveAssetState renderer is shared by StoryBoard,
                /// IterationPlanningBoard, ListView and TaskBoard; only the resolver is
                /// board-specific.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/EffectiveAssetState",
                            ResolverManager.TeamRoom.StoryBoard.Filter.EffectiveAssetState(filterMeta),
                            RendererManager.EffectiveAssetState(filterMeta)
                        );
                }

                /// <summary>
                /// Both the resolver and the renderer come from the StoryBoard.Filter branch,
                /// unlike TaskBoard, whose Status resolver comes from More.
                /// </summary>
                [FilterItemName("TeamRoom/StoryBoard/Filter/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/StoryBoard/Filter/Status",
                            ResolverManager.TeamRoom.StoryBoard.Filter.Status(filterMeta),
                            RendererManager.TeamRoom.StoryBoard.Filter.Status(filterMeta)
                        );
                }

            }

            /// <summary>
            /// These mirror the StoryBoard factories except for HighlightOwner, ThresholdExceeded
            /// and ShowBlocked, which this board does not declare. Paths follow the same
            /// TeamRoom/&lt;board&gt;/Filter/&lt;name&gt; shape.
            /// </summary>
            internal static class IterationPlanningBoard {

                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/AssetType",
                            ResolverManager.TeamRoom.IterationPlanningBoard.Filter.AssetType(filterMeta),
                            RendererManager.TeamRoom.IterationPlanningBoard.Filter.AssetType(filterMeta)
                        );
                }

                /// <summary>
                /// A default OwnerConfiguration is used here, without the storyboard's refresh and
                /// callback settings or the highlight settings.
                /// </summary>
                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/ShowOwner")]
                internal static IFilterItem ShowOwner(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/ShowOwner",
                            ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration())
                        );
                }

                /// <summary>
                /// Priority again takes its resolver from More and its renderer from Filter.
                /// </summary>
                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/Priority")]
                internal static IFilterItem Priority(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/Priority",
                            ResolverManager.TeamRoom.IterationPlanningBoard.More.Priority(filterMeta),
                            RendererManager.TeamRoom.IterationPlanningBoard.Filter.Priority(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/IncludeClosed")]
                internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/IncludeClosed",
                            ResolverManager.TeamRoom.IterationPlanningBoard.Filter.IncludeClosed(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/Theme",
                            ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Theme(filterMeta),
                            RendererManager.TeamRoom.IterationPlanningBoard.Filter.Theme(filterMeta)
                        );
                }

                /// <summary>
                /// This uses the same two-resolver pattern as StoryBoard.Epic, with this board's
                /// own IncludeClosed resolver feeding the epic query.
                /// </summary>
                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    var epicResolver = ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Epic(filterMeta);
                    var closedFilterResolver = ResolverManager.TeamRoom.IterationPlanningBoard.Filter.IncludeClosed(filterMeta);

                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/Epic",
                            epicResolver,
                            new LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration() {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closedFilterResolver, filterMeta)
                            })
                        );
                }

                /// <summary>
                /// The renderer is the shared EffectiveAssetState renderer; only the resolver
                /// belongs to this board.
                /// </summary>
                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/EffectiveAssetState",
                            ResolverManager.TeamRoom.IterationPlanningBoard.Filter.EffectiveAssetState(filterMeta),
                            RendererManager.EffectiveAssetState(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/IterationPlanningBoard/Filter/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IterationPlanningBoard/Filter/Status",
                            ResolverManager.TeamRoom.IterationPlanningBoard.Filter.Status(filterMeta),
                            RendererManager.TeamRoom.IterationPlanningBoard.Filter.Status(filterMeta)
                        );
                }

            }

            /// <summary>
            /// List view paths mostly omit the Filter segment, for example
            /// "TeamRoom/ListView/Theme", but Epic keeps it as "TeamRoom/ListView/Filter/Epic".
            /// Callers must request these exact strings. Most resolvers still come from the
            /// ListView.Filter branch.
            /// </summary>
            internal static class ListView {

                [FilterItemName("TeamRoom/ListView/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/ListView/Theme",
                            ResolverManager.TeamRoom.ListView.Filter.Theme(filterMeta),
                            RendererManager.TeamRoom.ListView.Theme(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/ListView/Filter/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    var epicResolver = ResolverManager.TeamRoom.ListView.Filter.Epic(filterMeta);
                    // The closed resolver here is ListView.Filter.Closed, the list view's
                    // counterpart of the boards' IncludeClosed resolver.
                    var closedFilterResolver = ResolverManager.TeamRoom.ListView.Filter.Closed(filterMeta);

                    return new Items.DefaultItem(
                            "TeamRoom/ListView/Filter/Epic",
                            epicResolver,
                            new LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration() {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closedFilterResolver, filterMeta)
                            })
                        );
                }

                [FilterItemName("TeamRoom/ListView/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                           "TeamRoom/ListView/Status",
                            ResolverManager.TeamRoom.ListView.Filter.Status(filterMeta),
                            RendererManager.TeamRoom.ListView.Status(filterMeta)
                        );
                }

                /// <summary>
                /// The resolver and renderer names differ in depth: the resolver sits under
                /// ListView.Filter, while the renderer sits directly under ListView.
                /// </summary>
                [FilterItemName("TeamRoom/ListView/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/ListView/AssetType",
                            ResolverManager.TeamRoom.ListView.Filter.AssetType(filterMeta),
                            RendererManager.TeamRoom.ListView.AssetType(filterMeta)
                        );
                }

                /// <summary>
                /// This is the same owner lookup as the boards' plain ShowOwner items: the
                /// SelectedParticipant resolver with a default OwnerConfiguration.
                /// </summary>
                [FilterItemName("TeamRoom/ListView/ShowOwner")]
                internal static IFilterItem ShowOwner(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/ListView/ShowOwner",
                            ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration())
                        );
                }

                /// <summary>
                /// The closed toggle is named Closed here rather than IncludeClosed. Its resolver
                /// is the same ListView Closed resolver that the Epic item feeds into its query.
                /// </summary>
                [FilterItemName("TeamRoom/ListView/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/ListView/Closed",
                            ResolverManager.TeamRoom.ListView.Filter.Closed(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta)
                        );
                }

                /// <summary>
                /// The resolver comes from ListView's SubQuery branch rather than its main Filter
                /// branch, so this asset type is resolved separately from
                /// "TeamRoom/ListView/AssetType".
                /// </summary>
                [FilterItemName("TeamRoom/ListView/TaskTestAssetType")]
                internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/ListView/TaskTestAssetType",
                            ResolverManager.TeamRoom.ListView.SubQuery.Filter.AssetType(filterMeta),
                            RendererManager.TeamRoom.ListView.TaskTestAssetType(filterMeta)
                        );
                }

                [FilterItemName("TeamRoom/ListView/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                           "TeamRoom/ListView/EffectiveAssetState",
                            ResolverManager.TeamRoom.ListView.Filter.EffectiveAssetState(filterMeta),
                            RendererManager.EffectiveAssetState(filterMeta)
                        );
                }

            }

            /// <summary>
            /// Issue list paths have no Filter segment, while their resolvers still come from
            /// IssueList.Filter.
            /// </summary>
            internal static class IssueList {

                /// <summary>
                /// Unlike the board ShowOwner items, this owner lookup uses the issue list's own
                /// Owner resolver instead of SelectedParticipant, and it sets CoerceAction to
                /// OidCollection.
                /// </summary>
                [FilterItemName("TeamRoom/IssueList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IssueList/Owner",
                            ResolverManager.TeamRoom.IssueList.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() {
                                CoerceAction = Helper.CoerceType.OidCollection
                            })
                        );
                }

                /// <summary>
                /// Team uses an issue-list-specific resolver and renderer pair, with no shared
                /// renderer.
                /// </summary>
                [FilterItemName("TeamRoom/IssueList/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IssueList/Team",
                            ResolverManager.TeamRoom.IssueList.Filter.Team(filterMeta),
                            RendererManager.TeamRoom.IssueList.Team(filterMeta)
                        );
                }

                /// <summary>
                /// This Inactive toggle uses the ShowClosedItems renderer, not the
                /// ShowInactiveMembers renderer used by RemoveMember's Inactive item.
                /// </summary>
                [FilterItemName("TeamRoom/IssueList/Inactive")]
                internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                    return new Items.DefaultItem(
                            "TeamRoom/IssueList/Inactive",
                            ResolverManager.TeamRoom.IssueList.Filter.Inactive(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta)
                        );
                }

            }

            internal static class RemoveMember {
                internal static class Filter {

                    /// <summary>
                    /// This is the only factory here that uses ShowInactiveMembers.
                    /// </summary>
                    [FilterItemName("TeamRoom/RemoveMember/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/RemoveMember/Filter/Inactive",
                                ResolverManager.TeamRoom.RemoveMember.Filter.Inactive(filterMeta),
                                RendererManager.ShowInactiveMembers(filterMeta)
                            );
                    }

                    /// <summary>
                    /// The MemberGroup resolver and renderer both come from the RemoveMember.Filter
                    /// branches, separate from AddMember's pair.
                    /// </summary>
                    [FilterItemName("TeamRoom/RemoveMember/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/RemoveMember/Filter/MemberGroup",
                                ResolverManager.TeamRoom.RemoveMember.Filter.MemberGroup(filterMeta),
                                RendererManager.TeamRoom.RemoveMember.Filter.MemberGroup(filterMeta)
                            );
                    }

                    [FilterItemName("TeamRoom/RemoveMember/Filter/Project")]
                    internal static IFilterItem Project(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/RemoveMember/Filter/Project",
                                ResolverManager.TeamRoom.RemoveMember.Filter.Project(filterMeta),
                                RendererManager.TeamRoom.RemoveMember.Filter.Project(filterMeta)
                            );
                    }

                }

            }

            /// <summary>
            /// The same MemberGroup and Project pair as RemoveMember, each wired to AddMember's own
            /// resolver and renderer, with no Inactive item.
            /// </summary>
            internal static class AddMember {
                internal static class Filter {

                    [FilterItemName("TeamRoom/AddMember/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/AddMember/Filter/MemberGroup",
                                ResolverManager.TeamRoom.AddMember.Filter.MemberGroup(filterMeta),
                                RendererManager.TeamRoom.AddMember.Filter.MemberGroup(filterMeta)
                            );
                    }

                    [FilterItemName("TeamRoom/AddMember/Filter/Project")]
                    internal static IFilterItem Project(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/AddMember/Filter/Project",
                                ResolverManager.TeamRoom.AddMember.Filter.Project(filterMeta),
                                RendererManager.TeamRoom.AddMember.Filter.Project(filterMeta)
                            );
                    }

                }

            }

            /// <summary>
            /// TaskBoard nests a Filter class, so these methods register from
            /// TeamRoom.TaskBoard.Filter; their paths have the same shape as StoryBoard's.
            /// </summary>
            internal static class TaskBoard {
                internal static class Filter {

                    [FilterItemName("TeamRoom/TaskBoard/Filter/AssetType")]
                    internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/AssetType",
                                ResolverManager.TeamRoom.TaskBoard.Filter.AssetType(filterMeta),
                                RendererManager.TeamRoom.TaskBoard.Filter.AssetType(filterMeta)
                            );
                    }

                    /// <summary>
                    /// The inline configuration matches the StoryBoard and TestBoard HighlightOwner
                    /// items; the method name's spelling does not affect lookup.
                    /// </summary>
                    [FilterItemName("TeamRoom/TaskBoard/Filter/HighlightOwner")]
                    internal static IFilterItem HightlightOwner(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/HighlightOwner",
                                ResolverManager.TeamRoom.TaskBoard.Filter.HighlightOwner(filterMeta),
                                new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() {
                                    Label = "Dropdown'ShowOwner",
                                    AutoPostBack = false,
                                    VisiblePredicateName = "HighlightOwnerEnabled",
                                    ScriptName = "V1Next.Common.Filters.HighlightLookup"
                                })
                            );
                    }

                    /// <summary>
                    /// A plain ShowOwner: the shared SelectedParticipant resolver and a default
                    /// OwnerConfiguration.
                    /// </summary>
                    [FilterItemName("TeamRoom/TaskBoard/Filter/ShowOwner")]
                    internal static IFilterItem ShowOwner(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/ShowOwner",
                                ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                                new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration())
                            );
                    }

                    /// <summary>
                    /// Priority and Status here both take their resolvers from TaskBoard.More while
                    /// their renderers come from TaskBoard.Filter.
                    /// </summary>
                    [FilterItemName("TeamRoom/TaskBoard/Filter/Priority")]
                    internal static IFilterItem Priority(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/Priority",
                                ResolverManager.TeamRoom.TaskBoard.More.Priority(filterMeta),
                                RendererManager.TeamRoom.TaskBoard.Filter.Priority(filterMeta)
                            );
                    }

                    [FilterItemName("TeamRoom/TaskBoard/Filter/Status")]
                    internal static IFilterItem Status(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/Status",
                                ResolverManager.TeamRoom.TaskBoard.More.Status(filterMeta),
                                RendererManager.TeamRoom.TaskBoard.Filter.Status(filterMeta)
                            );
                    }

                    [FilterItemName("TeamRoom/TaskBoard/Filter/IncludeClosed")]
                    internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/IncludeClosed",
                                ResolverManager.TeamRoom.TaskBoard.Filter.IncludeClosed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                    }

                    [FilterItemName("TeamRoom/TaskBoard/Filter/Theme")]
                    internal static IFilterItem Theme(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/Theme",
                                ResolverManager.TeamRoom.TaskBoard.Filter.Theme(filterMeta),
                                RendererManager.TeamRoom.TaskBoard.Filter.Theme(filterMeta)
                            );
                    }

                    /// <summary>
                    /// The same two-resolver epic pattern, tied to TaskBoard's own IncludeClosed
                    /// resolver.
                    /// </summary>
                    [FilterItemName("TeamRoom/TaskBoard/Filter/Epic")]
                    internal static IFilterItem Epic(IFilterMeta filterMeta) {
                        var epicResolver = ResolverManager.TeamRoom.TaskBoard.Filter.Epic(filterMeta);
                        var closedFilterResolver = ResolverManager.TeamRoom.TaskBoard.Filter.IncludeClosed(filterMeta);

                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/Epic",
                                epicResolver,
                                new LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration() {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closedFilterResolver, filterMeta)
                                })
                            );
                    }

                    /// <summary>
                    /// The shared EffectiveAssetState renderer, paired with TaskBoard's resolver.
                    /// </summary>
                    [FilterItemName("TeamRoom/TaskBoard/Filter/EffectiveAssetState")]
                    internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TaskBoard/Filter/EffectiveAssetState",
                                ResolverManager.TeamRoom.TaskBoard.Filter.EffectiveAssetState(filterMeta),
                                RendererManager.EffectiveAssetState(filterMeta)
                            );
                    }

                }

            }

            internal static partial class TestBoard {
                internal static partial class Filter {

                    /// <summary>
                    /// This class declares factories for AssetType, HighlightOwner and ShowOwner
                    /// only, each built from TestBoard resolvers or the shared owner pieces.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/AssetType")]
                    internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TestBoard/Filter/AssetType",
                                ResolverManager.TeamRoom.TestBoard.Filter.AssetType(filterMeta),
                                RendererManager.TeamRoom.TestBoard.Filter.AssetType(filterMeta)
                            );
                    }

                    /// <summary>
                    /// The highlight configuration is kept identical to the StoryBoard and
                    /// TaskBoard versions.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/HighlightOwner")]
                    internal static IFilterItem HightlightOwner(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TestBoard/Filter/HighlightOwner",
                                ResolverManager.TeamRoom.TestBoard.Filter.HighlightOwner(filterMeta),
                                new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() {
                                    Label = "Dropdown'ShowOwner",
                                    AutoPostBack = false,
                                    VisiblePredicateName = "HighlightOwnerEnabled",
                                    ScriptName = "V1Next.Common.Filters.HighlightLookup"
                                })
                            );
                    }

                    /// <summary>
                    /// This follows the IterationPlanningBoard and TaskBoard form: the
                    /// SelectedParticipant resolver with a default OwnerConfiguration.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/ShowOwner")]
                    internal static IFilterItem ShowOwner(IFilterMeta filterMeta) {
                        return new Items.DefaultItem(
                                "TeamRoom/TestBoard/Filter/ShowOwner",
                                ResolverManager.TeamRoom.SelectedParticipant(filterMeta),
                                new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration())
                            );
                    }

                }

            }

        }

    }

}
