/*
 * Builds the filter items for the team assignment list, epic breakdown, roadmapping and team
 * forecast planning screens, one static factory method per item. Each method takes an IFilterMeta
 * and returns a new DefaultItem made from three parts: a path-like key string, a value resolver
 * from ResolverManager, and a renderer from RendererManager or a lookup/tag renderer built in
 * place. The FilterItemName attribute on every method carries the same key string that the method
 * passes to DefaultItem. The methods keep no state and need no call order. The Epic and EpicRoot
 * items also read their screen's ShowClosed resolver to build the lookup query, which ties those
 * pickers to that setting.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {
        internal static partial class Planning {
                internal static partial class ReleasePlanning {
                    internal static partial class TeamAssignmentList {
                        internal static partial class Filter {
                            /// <summary>
                            /// Builds the Owner item of the team assignment list. Unlike most items
                            /// here, its renderer is not taken from RendererManager. It is a
                            /// MemberLookupFilter whose OwnerConfiguration has CoerceAction set to
                            /// Helper.CoerceType.OidCollection. The three other Owner methods in
                            /// this file build the same renderer independently, so a change made
                            /// here does not reach them.
                            /// </summary>
                            [FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner")]
                            internal static IFilterItem Owner(IFilterMeta filterMeta) {
                                // The arguments go key, resolver, renderer. The key repeats the
                                // attribute text by hand, so editing one string without the other
                                // leaves them different. Every call creates a new DefaultItem and
                                // a new renderer object, and this class caches nothing between
                                // calls.
                                return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner",
                                    ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Owner(filterMeta),
                                    new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                                        CoerceAction = Helper.CoerceType.OidCollection
                                    })
                                );
                            }
                            /// <summary>
                            /// The resolver and the renderer both come from the TeamAssignmentList
                            /// branches of ResolverManager and RendererManager. filterMeta is
                            /// passed to each of them unchanged.
                            /// </summary>
                            [FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Status")]
                            internal static IFilterItem Status(IFilterMeta filterMeta) {
                                return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/Status",
                                    ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Status(filterMeta),
                                    RendererManager.Planning.ReleasePlanning.TeamAssignmentList.Status(filterMeta)
                                );
                            }
                            /// <summary>
                            /// Follows the same pattern as Status, pairing the TeamAssignmentList
                            /// AssetType resolver with the matching TeamAssignmentList AssetType
                            /// renderer.
                            /// </summary>
                            [FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType")]
                            internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                                return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType",
                                    ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.AssetType(filterMeta),
                                    RendererManager.Planning.ReleasePlanning.TeamAssignmentList.AssetType(filterMeta)
                                );
                            }
                            /// <summary>
                            /// The key and the resolver are named Inactive, but the renderer is the
                            /// shared RendererManager.ShowClosedItems. The ShowClosed items of
                            /// EpicBreakdownList and Roadmapping use that same renderer. Only the
                            /// resolver differs, so the value is read through TeamAssignmentList's
                            /// Inactive resolver.
                            /// </summary>
                            [FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive")]
                            internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                                return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive",
                                    ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Inactive(filterMeta),
                                    RendererManager.ShowClosedItems(filterMeta)
                                );
                            }
                            /// <summary>
                            /// Pairs a screen-specific resolver with the screen-independent
                            /// RendererManager.EffectiveAssetState renderer. The EpicBreakdownList
                            /// and Roadmapping EffectiveAssetState items use that same renderer.
                            /// </summary>
                            [FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState")]
                            internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                                return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState",
                                    ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.EffectiveAssetState(filterMeta),
                                    RendererManager.EffectiveAssetState(filterMeta)
                                );
                            }
                        }
                    }
                }
                internal static partial class WorkitemPlanning {
                    /// <summary>
                    /// The class is not partial, so all of the epic breakdown items are in this
                    /// class. Its keys have the form
                    /// Planning/WorkitemPlanning/EpicBreakdownList/&lt;Name&gt;, with no Filter
                    /// segment, while its resolvers are read from the ResolverManager branch that
                    /// ends in EpicBreakdownList.Filter. The key strings are written out literally
                    /// and are not derived from the class nesting. Renaming or moving a class
                    /// therefore leaves the keys unchanged.
                    /// </summary>
                    internal static class EpicBreakdownList {
                        /// <summary>
                        /// Both the resolver and the renderer for Team come from the
                        /// EpicBreakdownList branches. This is the plain three-part pattern, with
                        /// no extra configuration.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Team",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Team(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Team(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pattern as Team, using the TargetTeam resolver and the TargetTeam
                        /// renderer of the EpicBreakdownList branch.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/TargetTeam")]
                        internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/TargetTeam",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TargetTeam(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.TargetTeam(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pattern as Team, with the BacklogTeam resolver and renderer. It is
                        /// written with the opening brace on its own line, which has no effect.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/BacklogTeam")]
                        internal static IFilterItem BacklogTeam(IFilterMeta filterMeta)
                        {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/BacklogTeam",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.BacklogTeam(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.BacklogTeam(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pattern, pairing the EpicBreakdownList Theme resolver with the
                        /// EpicBreakdownList Theme renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Theme",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Theme(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Theme(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pattern, pairing the EpicBreakdownList Status resolver with its
                        /// Status renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Status",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Status(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Status(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Fetches two resolvers. The first becomes the item's value resolver. The
                        /// second, the ShowClosed resolver of the same list, is used only as input
                        /// to QueryManager.Common_Epic_ConditionallyExcludeClosed. That call builds
                        /// the Query of the lookup's EpicConfiguration, so the epic candidates
                        /// offered depend on the ShowClosed filter of this list.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Epic")]
                        internal static IFilterItem Epic(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Epic(filterMeta);
                            // This is the same ResolverManager call that the ShowClosed method
                            // below passes to its own DefaultItem. Here it only feeds the query
                            // and is not registered as a separate item.
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Epic",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta)
                                })
                            );
                        }
                        /// <summary>
                        /// Mirrors Epic, but uses the EpicRoot resolver and an
                        /// EpicRootConfiguration. The query is built by the same QueryManager call
                        /// from the same ShowClosed resolver. A change to how Epic builds its query
                        /// should be repeated here to keep the two pickers consistent.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/EpicRoot")]
                        internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EpicRoot(filterMeta);
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/EpicRoot",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta)
                                })
                            );
                        }
                        /// <summary>
                        /// Builds the same MemberLookupFilter and OwnerConfiguration with
                        /// OidCollection coercion as the other Owner items. The value comes from
                        /// the EpicBreakdownList Owner resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Owner",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Owner(filterMeta),
                                new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                })
                            );
                        }
                        /// <summary>
                        /// A LookupFilter with a default StrategicThemeConfiguration. No Query or
                        /// CoerceAction is set on it, unlike the Epic and Owner lookups in this
                        /// class.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/StrategicTheme")]
                        internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/StrategicTheme",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration())
                            );
                        }
                        /// <summary>
                        /// Renders with a TagFilterRenderer configured by TaggedWithConfiguration.
                        /// The type name is qualified with Renderers, so it is resolved by
                        /// namespace lookup from the enclosing ElviRa.Web.Util.Filters namespace
                        /// rather than through the two Renderers using directives alone.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/TaggedWith")]
                        internal static IFilterItem TaggedWith(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/TaggedWith",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TaggedWith(filterMeta),
                                new Renderers.TagFilterRenderer(filterMeta, new LookupFilterConfiguration.TaggedWithConfiguration())
                            );
                        }
                        /// <summary>
                        /// Same pattern, pairing the EpicBreakdownList Category resolver with its
                        /// Category renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/Category")]
                        internal static IFilterItem Category(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/Category",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Category(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Category(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Uses the shared RendererManager.ShowClosedItems renderer. Its resolver
                        /// call is the one that Epic and EpicRoot above also make, to build their
                        /// lookup queries. Changing which resolver is used here does not change
                        /// theirs, because they make their own call.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/ShowClosed")]
                        internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/ShowClosed",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowClosed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Pairs the list's ShowBacklogItems resolver with the shared
                        /// RendererManager.ShowBacklogItems renderer. Among these screens, only the
                        /// epic breakdown list defines this item.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/ShowBacklogItems")]
                        internal static IFilterItem ShowBacklogItems(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/ShowBacklogItems",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowBacklogItems(filterMeta),
                                RendererManager.ShowBacklogItems(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Pairs the list's TrackedOnly resolver with the shared
                        /// RendererManager.TrackedOnly renderer. Roadmapping uses the same
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/TrackedOnly")]
                        internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/TrackedOnly",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TrackedOnly(filterMeta),
                                RendererManager.TrackedOnly(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pairing as the other EffectiveAssetState items: a screen-specific
                        /// resolver with the shared RendererManager.EffectiveAssetState renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/EpicBreakdownList/EffectiveAssetState")]
                        internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/EpicBreakdownList/EffectiveAssetState",
                                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EffectiveAssetState(filterMeta),
                                RendererManager.EffectiveAssetState(filterMeta)
                            );
                        }
                    }
                    /// <summary>
                    /// The class is not partial, so all of the roadmapping items are in this class.
                    /// Unlike EpicBreakdownList, its keys do contain a Filter segment, even though
                    /// no nested Filter class exists here. Its ColorBy, Category, Status, Team and
                    /// TargetTeam renderers are also used by the TeamForecast items below.
                    /// </summary>
                    internal static class Roadmapping {
                        /// <summary>
                        /// Pairs the Roadmapping NamedRoadmap resolver and renderer. Neither of the
                        /// other two work item planning classes here defines this item.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/NamedRoadmap")]
                        internal static IFilterItem NamedRoadmap(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/NamedRoadmap",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.NamedRoadmap(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.NamedRoadmap(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The Category renderer from the Roadmapping branch is also the renderer
                        /// of TeamForecast's Category item. Changing it in RendererManager affects
                        /// both screens.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/Category")]
                        internal static IFilterItem Category(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/Category",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Category(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Category(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The ColorBy renderer is shared with TeamForecast's ColorBy item. The
                        /// value is read through each screen's own resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy")]
                        internal static IFilterItem ColorBy(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.ColorBy(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.ColorBy(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The Status renderer is shared with TeamForecast's Status item. The
                        /// resolver comes from the Roadmapping Filter branch.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/Status",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Status(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Status(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The Team renderer is shared with TeamForecast's Team item. The resolver
                        /// comes from the Roadmapping Filter branch.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/Team",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Team(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Team(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The TargetTeam renderer is shared with TeamForecast's TargetTeam item.
                        /// The resolver comes from the Roadmapping Filter branch.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/TargetTeam")]
                        internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/TargetTeam",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.TargetTeam(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.TargetTeam(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Pairs the Roadmapping GroupBy resolver and renderer. Unlike the five
                        /// items above, TeamForecast does not reuse this renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/GroupBy")]
                        internal static IFilterItem GroupBy(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/GroupBy",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.GroupBy(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.GroupBy(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Works like EpicBreakdownList.Epic, but both resolvers come from the
                        /// Roadmapping Filter branch. The epic lookup's query is therefore built
                        /// from Roadmapping's own ShowClosed resolver, not the epic breakdown one.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/Epic")]
                        internal static IFilterItem Epic(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Epic(filterMeta);
                            // This resolver is only an input to the query. The ShowClosed method
                            // below makes the same call for its own item.
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/Epic",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta)
                                })
                            );
                        }
                        /// <summary>
                        /// Mirrors Roadmapping.Epic, but with the EpicRoot resolver and an
                        /// EpicRootConfiguration. It builds its query from the same Roadmapping
                        /// ShowClosed resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot")]
                        internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EpicRoot(filterMeta);
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta )
                                })
                            );
                        }
                        /// <summary>
                        /// Builds the same Owner lookup as the other screens, a MemberLookupFilter
                        /// with OidCollection coercion, fed by the Roadmapping Owner resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/Owner",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Owner(filterMeta),
                                new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                })
                            );
                        }
                        /// <summary>
                        /// A StrategicTheme lookup with a default configuration and no query, fed
                        /// by the Roadmapping StrategicTheme resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme")]
                        internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicTheme(filterMeta),
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration())
                            );
                        }
                        /// <summary>
                        /// Pairs the Roadmapping StrategicThemesLevel resolver with the shared
                        /// RendererManager.StrategicThemesLevel renderer. TeamForecast uses the
                        /// same renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel")]
                        internal static IFilterItem StrategicThemesLevel(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel", 
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicThemesLevel(filterMeta),
                                RendererManager.StrategicThemesLevel(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Uses the shared ShowClosedItems renderer. The same ShowClosed resolver
                        /// call is made by Roadmapping's Epic and EpicRoot items to shape their
                        /// lookup queries.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowClosed")]
                        internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/ShowClosed",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.ShowClosed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same pairing as the EpicBreakdownList TrackedOnly item, but the resolver
                        /// comes from the Roadmapping branch.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/TrackedOnly")]
                        internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/TrackedOnly",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.TrackedOnly(filterMeta),
                                RendererManager.TrackedOnly(filterMeta)
                            );
                        }
                        /// <summary>
                        /// A Roadmapping resolver paired with the shared EffectiveAssetState
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/Roadmapping/Filter/EffectiveAssetState")]
                        internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/Roadmapping/Filter/EffectiveAssetState",
                                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EffectiveAssetState(filterMeta),
                                RendererManager.EffectiveAssetState(filterMeta)
                            );
                        }
                    }
                    internal static partial class TeamForecast {
                        /// <summary>
                        /// The key and resolver belong to TeamForecast, but the renderer is taken
                        /// from the Roadmapping branch. The control therefore matches Roadmapping's
                        /// ColorBy, while the value is read through TeamForecast's resolver.
                        /// Changing Roadmapping's ColorBy renderer also changes this item.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/ColorBy")]
                        internal static IFilterItem ColorBy(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/ColorBy",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.ColorBy(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.ColorBy(filterMeta)
                            );
                        }
                        /// <summary>
                        /// As with ColorBy, a TeamForecast resolver is paired with Roadmapping's
                        /// Category renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/Category")]
                        internal static IFilterItem Category(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/Category",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Category(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Category(filterMeta)
                            );
                        }
                        /// <summary>
                        /// A TeamForecast Status resolver paired with Roadmapping's Status
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/Status",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Status(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Status(filterMeta)
                            );
                        }
                        /// <summary>
                        /// A TeamForecast Team resolver paired with Roadmapping's Team renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/Team",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Team(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.Team(filterMeta)
                            );
                        }
                        /// <summary>
                        /// A TeamForecast TargetTeam resolver paired with Roadmapping's TargetTeam
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/TargetTeam")]
                        internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/TargetTeam",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.TargetTeam(filterMeta),
                                RendererManager.Planning.WorkitemPlanning.Roadmapping.TargetTeam(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Same two-resolver construction as the other Epic items, with both
                        /// resolvers taken from the TeamForecast Filter branch. The epic lookup's
                        /// query follows TeamForecast's ShowClosed resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/Epic")]
                        internal static IFilterItem Epic(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Epic(filterMeta);
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/Epic",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta)
                                })
                            );
                        }
                        /// <summary>
                        /// Same as TeamForecast.Epic, but with the EpicRoot resolver and an
                        /// EpicRootConfiguration. It builds its query from the same TeamForecast
                        /// ShowClosed resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot")]
                        internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                            var resolver = ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EpicRoot(filterMeta);
                            var showClosedResolver = ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.ShowClosed(filterMeta);
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot",
                                resolver,
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(showClosedResolver, filterMeta)
                                })
                            );
                        }
                        /// <summary>
                        /// The fourth copy of the Owner lookup construction, a MemberLookupFilter
                        /// with OidCollection coercion, here fed by the TeamForecast Owner
                        /// resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/Owner",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Owner(filterMeta),
                                new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                })
                            );
                        }
                        /// <summary>
                        /// A StrategicTheme lookup with a default configuration and no query, fed
                        /// by the TeamForecast StrategicTheme resolver.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme")]
                        internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicTheme(filterMeta),
                                new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration())
                            );
                        }
                        /// <summary>
                        /// Pairs the TeamForecast StrategicThemesLevel resolver with the shared
                        /// StrategicThemesLevel renderer that Roadmapping also uses.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel")]
                        internal static IFilterItem StrategicThemesLevel(IFilterMeta filterMeta) {
                            return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel",
                                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicThemesLevel(filterMeta),
                                RendererManager.StrategicThemesLevel(filterMeta)
                            );
                        }
                    }
                }
            }
    }
}
