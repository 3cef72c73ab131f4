/*
 * Builds the named filter items for two planning room views, an epic breakdown list and an epic
 * board. Each static factory takes an IFilterMeta and wraps three things in a new DefaultItem: a
 * name string, a resolver from ResolverManager, and a renderer. The renderer either comes from
 * RendererManager or is a lookup control built right here. The Epic and EpicRoot factories in both
 * classes also fetch their view's ShowClosed resolver and use it to build the lookup query. That
 * ties which epics are offered to the ShowClosed option. No method keeps state between calls or
 * depends on another having run first.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {
        internal static partial class PlanningRoom {
            /// <summary>
            /// Filter options for the planning room's epic breakdown list.
            /// </summary>
            internal static class EpicBreakdownList {
                /// <summary>
                /// Team, TargetTeam and BacklogTeam are separate options, each with its own
                /// resolver and renderer.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    // The renderer comes from the Planning.WorkitemPlanning group rather than a
                    // PlanningRoom group.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Team",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Team(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Team(filterMeta));
                }

                /// <summary>
                /// TargetTeam follows the same pattern as Team. The resolver comes from the
                /// PlanningRoom list group, and the renderer from the WorkitemPlanning list group
                /// under the same option key.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/TargetTeam")]
                internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                    // The name given to DefaultItem repeats the FilterItemName attribute string
                    // character for character. The two are written out separately in every method
                    // here, so a rename must change both.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/TargetTeam",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.TargetTeam(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.TargetTeam(filterMeta));
                }

                /// <summary>
                /// Theme takes its renderer from the WorkitemPlanning breakdown list, so its
                /// appearance is shared with that view. Its resolver comes from the PlanningRoom
                /// group.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    // A new DefaultItem is built on every call with the filterMeta passed in.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Theme",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Theme(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Theme(filterMeta));
                }
                /// <summary>
                /// BacklogTeam is a separate option from Team and TargetTeam. Each of the three has
                /// its own resolver and renderer factory, so changing one team option leaves the
                /// others as they are.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/BacklogTeam")]
                internal static IFilterItem BacklogTeam(IFilterMeta filterMeta) {
                    // The resolver and renderer receive the same filterMeta instance that this
                    // factory was called with.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/BacklogTeam",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.BacklogTeam(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.BacklogTeam(filterMeta));
                }

                /// <summary>
                /// Status also draws its renderer from the WorkitemPlanning breakdown list group.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    // Only the option key differs from the neighbouring methods: the resolver
                    // group, renderer group and wrapper type are the same.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Status",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Status(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Status(filterMeta));
                }

                /// <summary>
                /// The epic lookup follows the ShowClosed option of this list; the resolvers are
                /// named ShowClosed here but Closed in the report lists.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    // This resolver is the one stored in the item and decides the epic filter
                    // itself. The ShowClosed resolver fetched next only feeds the lookup query.
                    IFilterResolver epicResolver = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Epic(filterMeta);
                    // Read only to build the lookup query, so the offered epics track the list's
                    // ShowClosed value.
                    IFilterResolver closed = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowClosed(filterMeta);

                    // The query is assigned when the item is built. It gets the ShowClosed
                    // resolver object rather than a value read from it, so how and when that
                    // resolver is consulted is up to QueryManager. EpicConfiguration selects the
                    // plain epic lookup.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Epic",
                        epicResolver, new LookupFilter(filterMeta,
                            new LookupFilterConfiguration.EpicConfiguration {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closed, filterMeta)
                            }));
                }

                /// <summary>
                /// EpicRoot shares the ShowClosed-driven query with Epic but uses the epic root
                /// lookup configuration.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/EpicRoot")]
                internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                    // This resolver is stored as the EpicRoot item's resolver, in the same role
                    // that Epic's resolver plays above.
                    IFilterResolver epicResolver = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EpicRoot(filterMeta);
                    // This is the same ShowClosed factory that the list's own ShowClosed item
                    // uses. Changing that factory affects both the ShowClosed option and which
                    // roots this lookup offers.
                    IFilterResolver closed = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowClosed(filterMeta);

                    // Only the configuration type separates this from Epic: EpicRootConfiguration
                    // instead of EpicConfiguration. The query call is identical.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/EpicRoot",
                        epicResolver, new LookupFilter(filterMeta,
                            new LookupFilterConfiguration.EpicRootConfiguration {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closed, filterMeta)
                            }));
                }

                /// <summary>
                /// The owner lookup coerces selected values into an OidCollection; the epic board
                /// owner lookup below sets no coercion.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    // Owner uses a MemberLookupFilter instead of a LookupFilter. The object
                    // initializer sets only CoerceAction, so every other configuration property
                    // keeps its default.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Owner",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta,
                            new LookupFilterConfiguration.OwnerConfiguration {
                                CoerceAction = CoerceType.OidCollection
                            }));
                }

                /// <summary>
                /// Strategic theme uses a lookup with default configuration and no query.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/StrategicTheme")]
                internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                    // No resolver is read to build a query here. This lookup's choices therefore
                    // do not follow the list's ShowClosed option through this code.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/StrategicTheme",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration()));
                }

                /// <summary>
                /// Category on the breakdown list uses the WorkitemPlanning renderer. The board's
                /// Category below uses a PlanningRoom.EpicBoard renderer instead.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/Category")]
                internal static IFilterItem Category(IFilterMeta filterMeta) {
                    // The renderer group and option key follow the same pattern as Team, Theme and
                    // Status above.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/Category",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Category(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBreakdownList.Category(filterMeta));
                }

                /// <summary>
                /// ShowClosed is both a list filter and the input to the Epic and EpicRoot lookup
                /// queries above.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                    // The renderer is the shared top-level ShowClosedItems, not one from the
                    // Planning or PlanningRoom groups.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/ShowClosed",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowClosed(filterMeta),
                        RendererManager.ShowClosedItems(filterMeta));
                }

                /// <summary>
                /// ShowBacklogItems, TrackedOnly and EffectiveAssetState use shared renderers.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/ShowBacklogItems")]
                internal static IFilterItem ShowBacklogItems(IFilterMeta filterMeta) {
                    // ShowBacklogItems appears only in this breakdown list class; the board class
                    // defines no such item.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/ShowBacklogItems",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.ShowBacklogItems(filterMeta),
                        RendererManager.ShowBacklogItems(filterMeta));
                }

                /// <summary>
                /// TrackedOnly uses the same shared renderer in both classes, but each class uses
                /// its own resolver group.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/TrackedOnly")]
                internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
                    // Only the resolver is specific to the breakdown list; the renderer factory is
                    // the common RendererManager.TrackedOnly.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/TrackedOnly",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.TrackedOnly(filterMeta),
                        RendererManager.TrackedOnly(filterMeta));
                }

                /// <summary>
                /// EffectiveAssetState is also defined for the board with the shared renderer. Here
                /// it pairs with the breakdown list's resolver.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBreakdownList/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    // Same construction as TrackedOnly: a list-specific resolver and a shared
                    // renderer.
                    return new DefaultItem("PlanningRoom/EpicBreakdownList/EffectiveAssetState",
                        ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EffectiveAssetState(filterMeta),
                        RendererManager.EffectiveAssetState(filterMeta));
                }
            }

            internal static partial class EpicBoard {
                /// <summary>
                /// The epic board's epic lookup narrows its choices with the board's own ShowClosed
                /// resolver.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    // Read only to drive the lookup query; this class defines no ShowClosed item
                    // of its own.
                    IFilterResolver closed = ResolverManager.PlanningRoom.EpicBoard.Filter.ShowClosed(filterMeta);
                    // The ShowClosed resolver comes from the EpicBoard group, not the breakdown
                    // list's. So the board's epic lookup is tied to the board's own resolver
                    // group, even though both classes use the same QueryManager call.
                    return new DefaultItem("PlanningRoom/EpicBoard/Epic",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.Epic(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                            Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closed, filterMeta)
                        }));
                }
                /// <summary>
                /// Same closed-driven query as Epic, with the epic root lookup configuration.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/EpicRoot")]
                internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                    // The board's ShowClosed resolver is fetched again here, independently of the
                    // Epic method. The two methods share nothing beyond calling the same factory.
                    IFilterResolver closed = ResolverManager.PlanningRoom.EpicBoard.Filter.ShowClosed(filterMeta);
                    // The name lacks the Filter segment, matching Epic on this board; the resolver
                    // and lookup configuration mirror the breakdown list's EpicRoot.
                    return new DefaultItem("PlanningRoom/EpicBoard/EpicRoot",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.EpicRoot(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                            Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(closed, filterMeta)
                        }));
                    
                }

                /// <summary>
                /// Item names on the board carry a Filter segment, while Epic and EpicRoot above do
                /// not; any stored or matched names must use these exact strings.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/Category")]
                internal static IFilterItem Category(IFilterMeta filterMeta) {
                    // The renderer comes from RendererManager.PlanningRoom.EpicBoard, the only
                    // renderer in this document taken from a PlanningRoom renderer group.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/Category",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.Category(filterMeta),
                        RendererManager.PlanningRoom.EpicBoard.Category(filterMeta));
                }

                /// <summary>
                /// Owner lookup with default configuration, unlike the breakdown list's
                /// OidCollection coercion.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    // The configuration is created with no initializer, so CoerceAction keeps
                    // whatever default OwnerConfiguration defines.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/Owner",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration()));
                }

                /// <summary>
                /// This is the board's counterpart to the list's EffectiveAssetState, built from a
                /// board resolver and the same shared renderer.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    // The name includes the Filter segment, so it differs from the breakdown
                    // list's EffectiveAssetState key, even though the renderer factory is the
                    // same.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/EffectiveAssetState",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.EffectiveAssetState(filterMeta),
                        RendererManager.EffectiveAssetState(filterMeta));
                }

                /// <summary>
                /// ThresholdExceeded is specific to the epic board and has its own renderer.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/ThresholdExceeded")]
                internal static IFilterItem ThresholdExceeded(IFilterMeta filterMeta) {
                    // The renderer is EpicboardThresholdExceeded, a top-level RendererManager
                    // member, unlike the board's Category and Team renderers, which are reached
                    // through nested groups.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/ThresholdExceeded",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.ThresholdExceeded(filterMeta),
                        RendererManager.EpicboardThresholdExceeded(filterMeta));
                }

                /// <summary>
                /// The board's TrackedOnly has the same shape as the list's version, but its
                /// resolver comes from the EpicBoard group.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/TrackedOnly")]
                internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
                    // Only the resolver group and the Filter segment in the name differ from the
                    // breakdown list's TrackedOnly.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/TrackedOnly",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.TrackedOnly(filterMeta),
                        RendererManager.TrackedOnly(filterMeta));
                }

                /// <summary>
                /// As on the breakdown list, the strategic theme lookup uses a default
                /// StrategicThemeConfiguration and builds no ShowClosed-driven query.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/StrategicTheme")]
                internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                    // A new LookupFilter and a new configuration are created on every call, so
                    // nothing is shared with the breakdown list's StrategicTheme item.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/StrategicTheme",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.StrategicTheme(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration()));
                }

                /// <summary>
                /// Team uses the WorkitemPlanning epic board renderer, not a PlanningRoom one.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    // The resolver is the board's own Team resolver, while the renderer is the
                    // WorkitemPlanning EpicBoard one. This differs from the breakdown list's Team,
                    // which uses the WorkitemPlanning EpicBreakdownList renderer.
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/Team",
                        ResolverManager.PlanningRoom.EpicBoard.Filter.Team(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.EpicBoard.Team(filterMeta));
                }
            }
        }
    }
}
