/*
 * Builds named filter items, each pairing a resolver with a renderer for one list or board filter.
 * Every method passes the caller's IFilterMeta to a ResolverManager factory and to the renderer.
 * The renderer is either a RendererManager factory result or a LookupFilter or MemberLookupFilter
 * built inline. The method then wraps the registered name, resolver and renderer in a new
 * DefaultItem. The epic lookups first build an IncludeClosed resolver that feeds only the lookup's
 * query, not the item's own filtering.
 */
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Util.Filters
{
    using Filters = ElviRa.Web.Filters;

    /// <summary>
    /// Static registry of named filter items. Each method is tagged with a FilterItemName and
    /// builds a DefaultItem whose first argument repeats that same string. Every method here keeps
    /// the attribute and the constructor string identical, and a new entry should do the same. The
    /// alias "Filters" declared inside this namespace is needed because, without it, the bare name
    /// "Filters" would bind to ElviRa.Web.Util.Filters, the enclosing namespace, instead of
    /// ElviRa.Web.Filters.
    /// </summary>
    static internal partial class FilterItemManager
    {
        static internal partial class TeamRoom
        {
            static internal partial class TestBoard
            {
                static internal partial class Filter
                {
                    /// <summary>
                    /// The resolver comes from ResolverManager's TestBoard.More branch, while the
                    /// renderer comes from RendererManager's TestBoard.Filter. The two halves of
                    /// this item therefore live under different paths. Status follows the same
                    /// split, whereas IncludeClosed, Theme, Epic and EffectiveAssetState take their
                    /// resolver from TestBoard.Filter.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/Priority")]
                    static internal Filters.IFilterItem Priority(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/TestBoard/Filter/Priority", ResolverManager.TeamRoom.TestBoard.More.Priority(filterMeta), RendererManager.TeamRoom.TestBoard.Filter.Priority(filterMeta));
                    }

                    /// <summary>
                    /// Same More-resolver and Filter-renderer split as Priority. Editing
                    /// ResolverManager's TestBoard.Filter branch will not change this item.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/Status")]
                    static internal Filters.IFilterItem Status(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/TestBoard/Filter/Status", ResolverManager.TeamRoom.TestBoard.More.Status(filterMeta), RendererManager.TeamRoom.TestBoard.Filter.Status(filterMeta));
                    }

                    /// <summary>
                    /// Epic below calls this same resolver factory to build its lookup query.
                    /// Changing what IncludeClosed resolves to therefore affects Epic's choices as
                    /// well as this item's own filtering. The renderer is the shared
                    /// ShowClosedItems one.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/IncludeClosed")]
                    static internal Filters.IFilterItem IncludeClosed(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/TestBoard/Filter/IncludeClosed", ResolverManager.TeamRoom.TestBoard.Filter.IncludeClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }

                    /// <summary>
                    /// Both halves come from TestBoard.Filter paths, so this is the simplest
                    /// pairing in the TestBoard set.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/Theme")]
                    static internal Filters.IFilterItem Theme(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/TestBoard/Filter/Theme", ResolverManager.TeamRoom.TestBoard.Filter.Theme(filterMeta), RendererManager.TeamRoom.TestBoard.Filter.Theme(filterMeta));
                    }
                    
                    [FilterItemName("TeamRoom/TestBoard/Filter/Epic")]
                    static internal Filters.IFilterItem Epic(Filters.IFilterMeta filterMeta) {
                        // This resolver becomes the filtering half of the DefaultItem.
                        var resolver = ResolverManager.TeamRoom.TestBoard.Filter.Epic(filterMeta);
                        // A second resolver, built for the same filterMeta by the factory the
                        // IncludeClosed item uses. It never reaches the DefaultItem; its only use
                        // is as input to the lookup query below.
                        var conditionallyExcludeClosedResolver = ResolverManager.TeamRoom.TestBoard.Filter.IncludeClosed(filterMeta);
                        // The renderer is built inline: a LookupFilter whose EpicConfiguration
                        // takes its Query from
                        // QueryManager.Common_Epic_ConditionallyExcludeClosed. DependencyBoard's
                        // BackLog.Epic, EpicFilter and EpicRootFilter use the same call.
                        return new DefaultItem(
                            "TeamRoom/TestBoard/Filter/Epic", resolver,
                            new LookupFilter(
                                filterMeta,
                                new Renderers.LookupFilterConfiguration.EpicConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(conditionallyExcludeClosedResolver, filterMeta)
                                }
                            )
                        );
                    }
                    
                    /// <summary>
                    /// Uses the top-level RendererManager.EffectiveAssetState renderer, as the
                    /// BackLog and DependencyBoard Epic versions do. Across those three items only
                    /// the resolver differs.
                    /// </summary>
                    [FilterItemName("TeamRoom/TestBoard/Filter/EffectiveAssetState")]
                    internal static Filters.IFilterItem EffectiveAssetState(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/TestBoard/Filter/EffectiveAssetState", ResolverManager.TeamRoom.TestBoard.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
                    }
                }
            }

            /// <summary>
            /// Unlike TestBoard and its Filter class, GoalList and its Filter class are not
            /// partial, so the four items declared here are all the filter items that class holds.
            /// </summary>
            static internal class GoalList
            {
                static internal class Filter
                {
                    /// <summary>
                    /// The name ends in Inactive, but the renderer is the top-level ShowClosedGoals
                    /// rather than one under RendererManager.TeamRoom.GoalList. Only the resolver
                    /// is specific to the goal list.
                    /// </summary>
                    [FilterItemName("TeamRoom/GoalList/Filter/Inactive")]
                    static internal Filters.IFilterItem Inactive(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/GoalList/Filter/Inactive", ResolverManager.TeamRoom.GoalList.Filter.Inactive(filterMeta), RendererManager.ShowClosedGoals(filterMeta));
                    }

                    [FilterItemName("TeamRoom/GoalList/Filter/Priority")]
                    static internal Filters.IFilterItem Priority(Filters.IFilterMeta filterMeta) {
                        // The resolver path has a Filter segment that the renderer path lacks:
                        // ResolverManager.TeamRoom.GoalList.Filter.Priority versus
                        // RendererManager.TeamRoom.GoalList.Priority. Category below has the same
                        // split.
                        return new DefaultItem("TeamRoom/GoalList/Filter/Priority", ResolverManager.TeamRoom.GoalList.Filter.Priority(filterMeta), RendererManager.TeamRoom.GoalList.Priority(filterMeta));
                    }

                    [FilterItemName("TeamRoom/GoalList/Filter/Category")]
                    static internal Filters.IFilterItem Category(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/GoalList/Filter/Category", ResolverManager.TeamRoom.GoalList.Filter.Category(filterMeta), RendererManager.TeamRoom.GoalList.Category(filterMeta));
                    }

                    /// <summary>
                    /// Like Inactive, this item pairs a GoalList.Filter resolver with a top-level
                    /// renderer, ShowAllGoals.
                    /// </summary>
                    [FilterItemName("TeamRoom/GoalList/Filter/ShowAll")]
                    static internal Filters.IFilterItem ShowAll(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/GoalList/Filter/ShowAll", ResolverManager.TeamRoom.GoalList.Filter.ShowAll(filterMeta), RendererManager.ShowAllGoals(filterMeta));
                    }
                }
            }

            static internal class RetrospectivesList
            {
                static internal class Filter
                {
                    /// <summary>
                    /// The resolver is under RetrospectivesList.Filter, while the renderer sits
                    /// directly under RetrospectivesList with no Filter segment.
                    /// </summary>
                    [FilterItemName("TeamRoom/RetrospectivesList/Filter/Timebox")]
                    static internal Filters.IFilterItem Timebox(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/RetrospectivesList/Filter/Timebox", ResolverManager.TeamRoom.RetrospectivesList.Filter.Timebox(filterMeta), RendererManager.TeamRoom.RetrospectivesList.Timebox(filterMeta));
                    }

                    /// <summary>
                    /// ShowClosedItems is shared with TestBoard IncludeClosed and both
                    /// MemberPlanning Closed items. Each pairs it with its own resolver, so these
                    /// items share a renderer but not their filtering.
                    /// </summary>
                    [FilterItemName("TeamRoom/RetrospectivesList/Filter/ShowClosed")]
                    static internal Filters.IFilterItem ShowClosed(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/RetrospectivesList/Filter/ShowClosed", ResolverManager.TeamRoom.RetrospectivesList.Filter.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
            }

            /// <summary>
            /// Holds two parallel lists of four items each. Their names and resolver paths differ
            /// only in OpenItemsList versus ClosedItemsList, so a change made to one list's item
            /// does not reach its twin.
            /// </summary>
            static internal class CloseIteration
            {
                static internal class OpenItemsList
                {
                    /// <summary>
                    /// Builds a MemberLookupFilter directly instead of asking RendererManager. Its
                    /// OwnerConfiguration sets CoerceAction to Helper.CoerceType.OidCollection, the
                    /// same setting used by the ClosedItemsList, BackLog and DependencyBoard Epic
                    /// owner items. The resolver path includes a Filter segment that the registered
                    /// name does not.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/OpenItemsList/Owner")]
                    static internal Filters.IFilterItem Owner(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/OpenItemsList/Owner", ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration
                                {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                }
                            )
                        );
                    }

                    /// <summary>
                    /// The resolver comes from OpenItemsList.Filter and the renderer from
                    /// OpenItemsList, mirrored exactly by ClosedItemsList.Status.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/OpenItemsList/Status")]
                    static internal Filters.IFilterItem Status(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/OpenItemsList/Status", ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.Status(filterMeta), RendererManager.TeamRoom.CloseIteration.OpenItemsList.Status(filterMeta));
                    }

                    /// <summary>
                    /// Resolver and renderer are both AssetType under the OpenItemsList paths.
                    /// TaskTestAssetType below differs from this item only in where its resolver
                    /// and renderer come from.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/OpenItemsList/AssetType")]
                    static internal Filters.IFilterItem AssetType(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/OpenItemsList/AssetType", ResolverManager.TeamRoom.CloseIteration.OpenItemsList.Filter.AssetType(filterMeta), RendererManager.TeamRoom.CloseIteration.OpenItemsList.AssetType(filterMeta));
                    }

                    /// <summary>
                    /// Calls a resolver also named AssetType, but from the SubQuery branch:
                    /// OpenItemsList.SubQuery.Filter.AssetType rather than the
                    /// OpenItemsList.Filter.AssetType used above. Its renderer is the separate
                    /// TaskTestAssetType.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/OpenItemsList/TaskTestAssetType")]
                    static internal Filters.IFilterItem TaskTestAssetType(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/OpenItemsList/TaskTestAssetType", ResolverManager.TeamRoom.CloseIteration.OpenItemsList.SubQuery.Filter.AssetType(filterMeta), RendererManager.TeamRoom.CloseIteration.OpenItemsList.TaskTestAssetType(filterMeta));
                    }
                }

                static internal class ClosedItemsList
                {
                    /// <summary>
                    /// Same inline owner lookup with OidCollection coercion as OpenItemsList.Owner;
                    /// only the resolver, from ClosedItemsList.Filter, differs.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/ClosedItemsList/Owner")]
                    static internal Filters.IFilterItem Owner(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/ClosedItemsList/Owner", ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                }
                            )
                        );
                    }

                    /// <summary>
                    /// Mirrors OpenItemsList.Status with ClosedItemsList resolver and renderer
                    /// paths.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/ClosedItemsList/Status")]
                    static internal Filters.IFilterItem Status(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/ClosedItemsList/Status", ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.Status(filterMeta), RendererManager.TeamRoom.CloseIteration.ClosedItemsList.Status(filterMeta));
                    }

                    /// <summary>
                    /// Mirrors OpenItemsList.AssetType with ClosedItemsList resolver and renderer
                    /// paths.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/ClosedItemsList/AssetType")]
                    static internal Filters.IFilterItem AssetType(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/ClosedItemsList/AssetType", ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.Filter.AssetType(filterMeta), RendererManager.TeamRoom.CloseIteration.ClosedItemsList.AssetType(filterMeta));
                    }

                    /// <summary>
                    /// Mirrors OpenItemsList.TaskTestAssetType: a SubQuery AssetType resolver
                    /// paired with ClosedItemsList's own TaskTestAssetType renderer.
                    /// </summary>
                    [FilterItemName("TeamRoom/CloseIteration/ClosedItemsList/TaskTestAssetType")]
                    static internal Filters.IFilterItem TaskTestAssetType(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CloseIteration/ClosedItemsList/TaskTestAssetType", ResolverManager.TeamRoom.CloseIteration.ClosedItemsList.SubQuery.Filter.AssetType(filterMeta), RendererManager.TeamRoom.CloseIteration.ClosedItemsList.TaskTestAssetType(filterMeta));
                    }
                }
            }

            static internal class CapacityList
            {
                static internal class Filter
                {
                    /// <summary>
                    /// The name and resolver say MemberGroup, but the renderer is
                    /// CapacityList.Filter.MemberLabelDropdown. Searching the renderer side by the
                    /// item name will not find it.
                    /// </summary>
                    [FilterItemName("TeamRoom/CapacityList/Filter/MemberGroup")]
                    static internal Filters.IFilterItem MemberGroup(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CapacityList/Filter/MemberGroup", ResolverManager.TeamRoom.CapacityList.Filter.MemberGroup(filterMeta), RendererManager.TeamRoom.CapacityList.Filter.MemberLabelDropdown(filterMeta));
                    }

                    /// <summary>
                    /// Both halves sit under CapacityList.Filter paths, with no shared top-level
                    /// renderer, unlike GoalList's ShowAll.
                    /// </summary>
                    [FilterItemName("TeamRoom/CapacityList/Filter/ShowAll")]
                    static internal Filters.IFilterItem ShowAll(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/CapacityList/Filter/ShowAll", ResolverManager.TeamRoom.CapacityList.Filter.ShowAll(filterMeta), RendererManager.TeamRoom.CapacityList.Filter.ShowAll(filterMeta));
                    }
                }
            }

            static internal class MemberPlanning
            {
                static internal class MemberList
                {

                    /// <summary>
                    /// Takes its resolver from MemberList.Filter, as Owner does. Theme and Closed
                    /// instead use the MemberList.SubQuery branch.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/MemberList/MemberGroup")]
                    static internal Filters.IFilterItem MemberGroup(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/MemberList/MemberGroup", ResolverManager.TeamRoom.MemberPlanning.MemberList.Filter.MemberGroup(filterMeta), RendererManager.TeamRoom.MemberPlanning.MemberList.MemberGroup(filterMeta));
                    }

                    /// <summary>
                    /// The resolver comes from MemberList.SubQuery.Filter, not MemberList.Filter.
                    /// The renderer, MemberList.Theme, is also reused by NoMemberList.Theme.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/MemberList/Theme")]
                    static internal Filters.IFilterItem Theme(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/MemberList/Theme", ResolverManager.TeamRoom.MemberPlanning.MemberList.SubQuery.Filter.Theme(filterMeta), RendererManager.TeamRoom.MemberPlanning.MemberList.Theme(filterMeta));
                    }

                    /// <summary>
                    /// Pairs a MemberList.Filter resolver with the top-level ShowCurrentOwners
                    /// renderer, not with an inline MemberLookupFilter as the other owner items do.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/MemberList/Owner")]
                    static internal Filters.IFilterItem Owner(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/MemberList/Owner", ResolverManager.TeamRoom.MemberPlanning.MemberList.Filter.Owner(filterMeta), RendererManager.ShowCurrentOwners(filterMeta));
                    }

                    /// <summary>
                    /// Another SubQuery-based resolver, paired with the shared ShowClosedItems
                    /// renderer.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/MemberList/Closed")]
                    static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/MemberList/Closed", ResolverManager.TeamRoom.MemberPlanning.MemberList.SubQuery.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
                static internal class NoMemberList
                {
                    /// <summary>
                    /// Borrows MemberList's Theme renderer. Only the resolver, from
                    /// NoMemberList.Filter rather than a SubQuery branch, is specific to this list.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/NoMemberList/Theme")]
                    static internal Filters.IFilterItem Theme(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/NoMemberList/Theme", ResolverManager.TeamRoom.MemberPlanning.NoMemberList.Filter.Theme(filterMeta), RendererManager.TeamRoom.MemberPlanning.MemberList.Theme(filterMeta));
                    }

                    /// <summary>
                    /// Unlike MemberList.Closed, this resolver comes from NoMemberList.Filter
                    /// rather than a SubQuery branch. The renderer is still ShowClosedItems.
                    /// </summary>
                    [FilterItemName("TeamRoom/MemberPlanning/NoMemberList/Closed")]
                    static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/MemberPlanning/NoMemberList/Closed", ResolverManager.TeamRoom.MemberPlanning.NoMemberList.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
            }
            /// <summary>
            /// BackLog's registered names include a Filter segment that its class nesting lacks, so
            /// those strings cannot be rebuilt from the class path.
            /// </summary>
            static internal class DependencyBoard
            {
                static internal class BackLog
                {
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/AssetType")]
                    static internal Filters.IFilterItem AssetType(Filters.IFilterMeta filterMeta) {
                        // Arguments are split across lines here but follow the same name,
                        // resolver, renderer order as the one-line items.
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/AssetType",
                            ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.AssetType(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.BackLog.AssetType(filterMeta)
                        );
                    }

                    /// <summary>
                    /// Same inline owner lookup with OidCollection coercion as the CloseIteration
                    /// owner items, paired with BackLog's own Owner resolver.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/Owner")]
                    static internal Filters.IFilterItem Owner(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/Owner", ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Owner(filterMeta), new MemberLookupFilter(filterMeta,
                                    new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                        CoerceAction = Helper.CoerceType.OidCollection
                                    }
                                )
                            );
                    }
                    
                    /// <summary>
                    /// Both halves come from BackLog paths; the resolver path has a Filter segment
                    /// and the renderer path does not.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/Priority")]
                    static internal Filters.IFilterItem Priority(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/Priority", ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Priority(filterMeta), RendererManager.TeamRoom.DependencyBoard.BackLog.Priority(filterMeta));
                    }

                    /// <summary>
                    /// Uses the top-level RendererManager.ThemeDropdown, as DependencyBoard
                    /// Epic.Theme does, rather than a board-specific renderer like TestBoard's or
                    /// MemberPlanning's.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/Theme")]
                    static internal Filters.IFilterItem Theme(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/Theme", ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                    }
                    
                    /// <summary>
                    /// Same pattern as TestBoard Epic: an IncludeClosed resolver used only to build
                    /// the EpicConfiguration query, and a separate Epic resolver that becomes the
                    /// item's filter. BackLog registers no IncludeClosed item, so here that
                    /// resolver serves only this lookup query.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/Epic")]
                    static internal Filters.IFilterItem Epic(Filters.IFilterMeta filterMeta) {
                        var conditionallyExcludeClosedResolver = ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.IncludeClosed(filterMeta);
                        return new DefaultItem(
                            "TeamRoom/DependencyBoard/BackLog/Filter/Epic", ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Epic(filterMeta),
                            new LookupFilter(
                                filterMeta,
                                new Renderers.LookupFilterConfiguration.EpicConfiguration {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(conditionallyExcludeClosedResolver, filterMeta)
                                })
                        );
                    }
                    
                    /// <summary>
                    /// Shares the EffectiveAssetState renderer with the TestBoard and
                    /// DependencyBoard Epic items; the resolver comes from BackLog.Filter.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
                    internal static Filters.IFilterItem EffectiveAssetState(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState", ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
                    }

                    /// <summary>
                    /// Split over lines like AssetType. The resolver comes from BackLog.Filter and
                    /// the renderer from BackLog.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/BackLog/Filter/Status")]
                    static internal Filters.IFilterItem Status(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/BackLog/Filter/Status",
                            ResolverManager.TeamRoom.DependencyBoard.BackLog.Filter.Status(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.BackLog.Status(filterMeta)
                        );
                    }
                }

                /// <summary>
                /// Two of these items, EpicFilter and EpicRootFilter, each call
                /// Epic.Filter.IncludeClosed for their lookup queries. The rest pair an Epic.Filter
                /// resolver with a RendererManager or inline renderer.
                /// </summary>
                static internal class Epic
                {
                    /// <summary>
                    /// The StrategicThemeConfiguration is created with no Query or CoerceAction set
                    /// here, unlike the epic and owner lookups, so it keeps whatever defaults that
                    /// configuration type has.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
                    static internal Filters.IFilterItem StrategicTheme(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),
                            new LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.StrategicThemeConfiguration())
                        );
                    }

                    /// <summary>
                    /// C# forbids a member sharing its enclosing type's name, so inside the class
                    /// Epic this method cannot be called Epic. The registered string still ends in
                    /// Epic, which is the name the attribute carries.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Epic")]
                    static internal Filters.IFilterItem EpicFilter(Filters.IFilterMeta filterMeta)
                    {
                        var conditionallyExcludeClosedResolver = ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Epic", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Epic(filterMeta),
                            new LookupFilter(filterMeta, 
                                new Renderers.LookupFilterConfiguration.EpicConfiguration
                                {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(conditionallyExcludeClosedResolver, filterMeta)
                                }
                            )
                        );
                    }

                    /// <summary>
                    /// Same as EpicFilter except for the resolver, EpicRoot, and the configuration
                    /// type, EpicRootConfiguration. Each of the two methods calls the IncludeClosed
                    /// factory itself and uses the resolver from its own call.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot")]
                    static internal Filters.IFilterItem EpicRootFilter(Filters.IFilterMeta filterMeta)
                    {
                        var conditionallyExcludeClosedResolver = ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),
                            new LookupFilter(filterMeta,
                                new Renderers.LookupFilterConfiguration.EpicRootConfiguration
                                {
                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(conditionallyExcludeClosedResolver, filterMeta)
                                }
                            )
                        );
                    }

                    /// <summary>
                    /// Pairs an Epic.Filter resolver with RendererManager's
                    /// DependencyBoard.Epic.Category renderer.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Category")]
                    static internal Filters.IFilterItem Category(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Category", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Category(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.Epic.Category(filterMeta)
                        );
                    }

                    /// <summary>
                    /// Same inline owner lookup with OidCollection coercion as the BackLog and
                    /// CloseIteration owner items.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Owner")]
                    static internal Filters.IFilterItem Owner(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Owner", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration
                                {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                }
                            )
                        );
                    }

                    /// <summary>
                    /// Pairs an Epic.Filter resolver with RendererManager's
                    /// DependencyBoard.Epic.Status renderer.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Status")]
                    static internal Filters.IFilterItem Status(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Status", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Status(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.Epic.Status(filterMeta)
                        );
                    }

                    /// <summary>
                    /// TargetTeam and Team below each take their own resolver and renderer from the
                    /// DependencyBoard.Epic paths and share nothing with each other in this class.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/TargetTeam")]
                    static internal Filters.IFilterItem TargetTeam(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/TargetTeam", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.Epic.TargetTeam(filterMeta)
                        );
                    }

                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Team")]
                    static internal Filters.IFilterItem Team(Filters.IFilterMeta filterMeta)
                    {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Team", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Team(filterMeta),
                            RendererManager.TeamRoom.DependencyBoard.Epic.Team(filterMeta)
                        );
                    }

                    /// <summary>
                    /// In C# the modifier order "internal static" means the same as "static
                    /// internal", so this differs from its neighbours only in style.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
                    internal static Filters.IFilterItem EffectiveAssetState(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/EffectiveAssetState", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta)) ;
                    }

                    /// <summary>
                    /// Uses the same top-level ThemeDropdown renderer as BackLog.Theme, with Epic's
                    /// own resolver.
                    /// </summary>
                    [FilterItemName("TeamRoom/DependencyBoard/Epic/Filter/Theme")]
                    static internal Filters.IFilterItem Theme(Filters.IFilterMeta filterMeta) {
                        return new DefaultItem("TeamRoom/DependencyBoard/Epic/Filter/Theme", ResolverManager.TeamRoom.DependencyBoard.Epic.Filter.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                    }
                }
            }
        }

        /// <summary>
        /// Sits directly under FilterItemManager, not TeamRoom. Its registered name starts with
        /// Reports/Lists/MilestoneList, which matches the ResolverManager.Reports and
        /// RendererManager.Reports paths rather than the class name.
        /// </summary>
        static internal class Milestone
        {

            /// <summary>
            /// Both halves come from the Reports.Lists.MilestoneList.Filter paths.
            /// </summary>
            [FilterItemName("Reports/Lists/MilestoneList/Filter/Date")]
            static internal Filters.IFilterItem Date(Filters.IFilterMeta filterMeta) {
                return new DefaultItem("Reports/Lists/MilestoneList/Filter/Date", ResolverManager.Reports.Lists.MilestoneList.Filter.Date(filterMeta), RendererManager.Reports.Lists.MilestoneList.Filter.Date(filterMeta));
            }
        }

        static internal partial class Admin
        {
            /// <summary>
            /// Admin's registered names differ on the Filter segment. BuildProjectList,
            /// ProjectTeamList and TeamList omit it, while PermittedApplicationList includes it,
            /// though each resolver path here goes through a Filter class.
            /// </summary>
            static internal class BuildProjectList
            {
                [FilterItemName("Admin/BuildProjectList/Closed")]
                static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                    return new DefaultItem("Admin/BuildProjectList/Closed", ResolverManager.Admin.BuildProjectList.Filter.Closed(filterMeta), RendererManager.Admin.BuildProjectList.Closed(filterMeta));
                }
            }

            /// <summary>
            /// The registered name says Closed, but the renderer is ShowInactiveTeams, shared with
            /// TeamList.Closed.
            /// </summary>
            static internal class ProjectTeamList
            {
                [FilterItemName("Admin/ProjectTeamList/Closed")]
                static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                    return new DefaultItem("Admin/ProjectTeamList/Closed",ResolverManager.Admin.ProjectTeamList.Filter.Closed(filterMeta), RendererManager.ShowInactiveTeams(filterMeta));
                }
            }

            /// <summary>
            /// Holds two items, Closed and ShowOwner, whose resolvers and renderers both come from
            /// PermittedApplicationList paths.
            /// </summary>
            static internal class PermittedApplicationList
            {
                [FilterItemName("Admin/PermittedApplicationList/Filter/Closed")]
                static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                    return new DefaultItem("Admin/PermittedApplicationList/Filter/Closed", ResolverManager.Admin.PermittedApplicationList.Filter.Closed(filterMeta), RendererManager.Admin.PermittedApplicationList.Closed(filterMeta));
                }

                /// <summary>
                /// Pairs a PermittedApplicationList.Filter resolver with PermittedApplicationList's
                /// own ShowOwner renderer.
                /// </summary>
                [FilterItemName("Admin/PermittedApplicationList/Filter/ShowOwner")]
                internal static Filters.IFilterItem ShowOwner(Filters.IFilterMeta filterMeta) {
                    return new DefaultItem("Admin/PermittedApplicationList/Filter/ShowOwner", ResolverManager.Admin.PermittedApplicationList.Filter.ShowOwner(filterMeta), RendererManager.Admin.PermittedApplicationList.ShowOwner(filterMeta));
                }
            }

            /// <summary>
            /// Same renderer as ProjectTeamList.Closed, with TeamList's own resolver, so the two
            /// items share a renderer but filter through different resolvers.
            /// </summary>
            static internal class TeamList
            {
                [FilterItemName("Admin/TeamList/Closed")]
                static internal Filters.IFilterItem Closed(Filters.IFilterMeta filterMeta) {
                    return new DefaultItem("Admin/TeamList/Closed", ResolverManager.Admin.TeamList.Filter.Closed(filterMeta), RendererManager.ShowInactiveTeams(filterMeta));
                }
            }
        }
    }
}
