/*
 * Builds the filter items for the planning, adapting, build-run and report list screens, one
 * factory method per item. Each method is tagged with a FilterItemName attribute and returns a new
 * DefaultItem. The DefaultItem pairs a string key with a resolver from ResolverManager and a
 * renderer, which comes from RendererManager or is built inline, and both are handed the same
 * IFilterMeta. The nested static classes mostly follow the key paths, so the items of one screen
 * sit together. No state is kept between calls, and every call builds fresh objects, so nothing
 * here depends on the order in which items are requested.
 */
using ElviRa.StructuredQuery;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {

        internal static partial class Planning {
            internal static partial class DependencyBoard {
                internal static partial class Epic {

                    /// <summary>
                    /// Owner filter for the dependency board's epic view. The attribute and the
                    /// DefaultItem constructor carry the same key literal, and every method in this
                    /// file keeps that pairing, so editing one string without the other leaves them
                    /// disagreeing. This key has a ProductPlanning segment that the class nesting
                    /// here lacks, while the resolver path below does include it.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta) {
                        // The renderer is built inline rather than taken from RendererManager: a
                        // MemberLookupFilter whose OwnerConfiguration sets CoerceAction to
                        // OidCollection, driven by the same filterMeta as the resolver. The owner
                        // items of both CloseIteration lists repeat this exact construction, so a
                        // change to how owners are coerced has to be made in all three places.
                        return new DefaultItem(
                            "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Owner(filterMeta),
                            new MemberLookupFilter(
                                filterMeta,
                                new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                    CoerceAction = Helper.CoerceType.OidCollection
                                }
                            )
                        );
                    }
                    /// <summary>
                    /// Status filter for the epic view. The resolver and the renderer both come
                    /// from the DependencyBoard.Epic branches of their managers, so this pair
                    /// belongs to this screen and is not shared with other lists.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Status")]
                    internal static IFilterItem Status(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Status",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Status(filterMeta),
                            RendererManager.Planning.ProductPlanning.DependencyBoard.Epic.Status(filterMeta)
                        );
                    }
                    /// <summary>
                    /// Target team filter. As with Status, both halves are specific to the epic
                    /// view, and it is a separate item from the Team filter below, with its own key
                    /// and resolver.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/TargetTeam")]
                    internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Planning/ProductPlanning/DependencyBoard/Epic/Filter/TargetTeam",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),
                            RendererManager.Planning.ProductPlanning.DependencyBoard.Epic.TargetTeam(filterMeta)
                            );

                    }

                    /// <summary>
                    /// Team filter. The resolver is specific to this screen, but
                    /// RendererManager.TeamDropdown is a general renderer outside the Planning
                    /// branch, so this dropdown looks the same wherever else it is used. The report
                    /// EffortList uses TeamDropdownAll instead.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Team")]
                    internal static IFilterItem Team(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Team",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Team(filterMeta),
                            RendererManager.TeamDropdown(filterMeta)
                        );
                    }

                    /// <summary>
                    /// Effective asset state filter. The resolver is specific to the epic view, and
                    /// the renderer comes from the general RendererManager.EffectiveAssetState
                    /// rather than a screen-specific branch.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EffectiveAssetState")]
                    internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EffectiveAssetState",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta),
                            RendererManager.EffectiveAssetState(filterMeta)
                        );
                    }

                    /// <summary>
                    /// Theme filter built on the general ThemeDropdown renderer. The DefectList and
                    /// EffortList report items below use ThemeDropdownAll instead, so the two kinds
                    /// of theme dropdown are picked per screen here.
                    /// </summary>
                    [FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme")]
                    internal static IFilterItem Theme(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme",
                            ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Theme(filterMeta),
                            RendererManager.ThemeDropdown(filterMeta)
                        );
                    }
                }
            }
            /// <summary>
            /// Adapting and the classes nested in it are not partial, unlike Planning,
            /// DependencyBoard and Epic above. New items for these screens therefore have to be
            /// added in this file rather than in another part of the class.
            /// </summary>
            internal static class Adapting {
                /// <summary>
                /// Groups the two iteration-closing lists. ClosedItemsList and OpenItemsList carry
                /// the same six items, and their keys, resolvers and renderers differ only in the
                /// list name. A change to one list usually has a twin in the other.
                /// </summary>
                internal static class CloseIteration {
                    internal static class ClosedItemsList {
                        /// <summary>
                        /// Theme filter for the closed items list. Both halves come from the
                        /// ClosedItemsList branches, unlike the epic view's Theme, which uses the
                        /// general ThemeDropdown renderer.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/Theme",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Theme(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.ClosedItemsList.Theme(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Owner filter for the closed items list. It uses the same inline
                        /// MemberLookupFilter with OidCollection coercion as the epic view's owner,
                        /// and only the key and the resolver branch differ.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/Owner",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Owner(filterMeta),
                                new MemberLookupFilter(
                                    filterMeta,
                                    new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                        CoerceAction = Helper.CoerceType.OidCollection
                                    }
                                )
                            );
                        }
                        /// <summary>
                        /// Status filter for the closed items list. The resolver is taken from the
                        /// Filter branch and the renderer from the list's own branch in
                        /// RendererManager.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/Status",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Status(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.ClosedItemsList.Status(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Asset type filter for the closed items list. It is distinct from
                        /// TaskTestAssetType below, which reaches its resolver through a SubQuery
                        /// branch.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/AssetType")]
                        internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/AssetType",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.AssetType(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.ClosedItemsList.AssetType(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Closed filter for the closed items list. The resolver is list specific,
                        /// but ShowClosedItems is shared with both CloseIteration lists,
                        /// RetrospectivesList, and the RetrospectiveList, DefectList, IssueList and
                        /// RequestList reports. A change to that renderer affects every one of
                        /// them.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/Closed",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The resolver comes from ClosedItemsList.SubQuery.Filter.AssetType rather
                        /// than Filter.AssetType. Because of that, this item and the AssetType item
                        /// above filter on asset type through different resolvers, even though the
                        /// resolver method has the same name. The key says TaskTestAssetType while
                        /// the resolver is named AssetType.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/ClosedItemsList/TaskTestAssetType")]
                        internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/ClosedItemsList/TaskTestAssetType",
                                ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.SubQuery.Filter.AssetType(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.ClosedItemsList.TaskTestAssetType(filterMeta)
                            );
                        }
                    }
                    /// <summary>
                    /// Mirrors ClosedItemsList item for item. Each key and resolver path swaps
                    /// ClosedItemsList for OpenItemsList, and the owner and closed renderers are
                    /// the same shared ones.
                    /// </summary>
                    internal static class OpenItemsList {
                        /// <summary>
                        /// Theme filter for the open items list, wired through the OpenItemsList
                        /// branches of both managers.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/Theme",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Theme(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.OpenItemsList.Theme(filterMeta));
                        }
                        /// <summary>
                        /// Owner filter for the open items list, built with the same inline
                        /// MemberLookupFilter and OidCollection coercion as the other two owner
                        /// items in the Planning section.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/Owner",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Owner(filterMeta),
                                new MemberLookupFilter(
                                    filterMeta,
                                    new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                        CoerceAction = Helper.CoerceType.OidCollection
                                    }
                                )
                            );
                        }
                        /// <summary>
                        /// Status filter for the open items list. The pair comes from the
                        /// OpenItemsList branches, in the same way as the closed list's Status.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/Status",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Status(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.OpenItemsList.Status(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Asset type filter for the open items list, separate from the
                        /// SubQuery-based TaskTestAssetType item below.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/AssetType")]
                        internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/AssetType",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.AssetType(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.OpenItemsList.AssetType(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The closed filter on the open items list still uses the shared
                        /// ShowClosedItems renderer, and its resolver comes from this list's Filter
                        /// branch.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/Closed",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                        /// <summary>
                        /// As in the closed list, the resolver comes from the SubQuery.Filter
                        /// branch, so this item goes through a different resolver than the
                        /// AssetType item above.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/CloseIteration/OpenItemsList/TaskTestAssetType")]
                        internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/CloseIteration/OpenItemsList/TaskTestAssetType",
                                ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.SubQuery.Filter.AssetType(filterMeta),
                                RendererManager.Planning.Adapting.CloseIteration.OpenItemsList.TaskTestAssetType(filterMeta)
                            );
                        }
                    }
                }
                /// <summary>
                /// Retrospective list on the adapting screen. The report RetrospectiveList further
                /// down has its own keys and resolvers, so the two screens do not share filter
                /// items.
                /// </summary>
                internal static class RetrospectivesList {
                    internal static class Filter {
                        /// <summary>
                        /// Timebox filter for the adapting retrospectives list. Both halves come
                        /// from the RetrospectivesList branches.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/RetrospectivesList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/RetrospectivesList/Filter/Timebox",
                                ResolverManager.Planning.Adapting.RetrospectivesList.Filter.Timebox(filterMeta),
                                RendererManager.Planning.Adapting.RetrospectivesList.Timebox(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The key and resolver say ShowClosed, while the renderer is the shared
                        /// ShowClosedItems used by the other closed checkboxes in this file.
                        /// </summary>
                        [FilterItemName("Planning/Adapting/RetrospectivesList/Filter/ShowClosed")]
                        internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Planning/Adapting/RetrospectivesList/Filter/ShowClosed",
                                ResolverManager.Planning.Adapting.RetrospectivesList.Filter.ShowClosed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                    }
                }
                /// <summary>
                /// Quick-add filter for the retro planner issue list. It is the most deeply nested
                /// item here, and its key path still matches the class nesting segment for segment.
                /// </summary>
                internal static class RetroPlannerIssueList {
                    internal static class QuickAdd {
                        internal static class Filter {
                            /// <summary>
                            /// Scope filter for quick add. The resolver and renderer both come from
                            /// the RetroPlannerIssueList.QuickAdd branches.
                            /// </summary>
                            [FilterItemName("Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/Scope")]
                            internal static IFilterItem Scope(IFilterMeta filterMeta) {
                                return new DefaultItem(
                                    "Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/Scope",
                                    ResolverManager.Planning.Adapting.RetroPlannerIssueList.QuickAdd.Filter.Scope(filterMeta),
                                    RendererManager.Planning.Adapting.RetroPlannerIssueList.QuickAdd.Scope(filterMeta)
                                );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sits directly under FilterItemManager beside Planning and Reports, and is not partial.
        /// Its one item has its own key root and is not listed under Reports.
        /// </summary>
        internal static class PrimaryWorkitemCompletedInBuildRuns {
            internal static class AddList {
                /// <summary>
                /// Build project filter for the add list. The resolver path has no Filter segment,
                /// like the BuildProject items under Reports, but it is a separate item with its
                /// own resolver branch.
                /// </summary>
                [FilterItemName("PrimaryWorkitemCompletedInBuildRuns/AddList/BuildProject")]
                internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
                    return new DefaultItem(
                        "PrimaryWorkitemCompletedInBuildRuns/AddList/BuildProject",
                        ResolverManager.PrimaryWorkitemCompletedInBuildRuns.AddList.BuildProject(filterMeta),
                        RendererManager.PrimaryWorkitemCompletedInBuildRuns.AddList.BuildProject(filterMeta)
                    );
                }
            }
        }

        internal static partial class Reports {
            /// <summary>
            /// In this list only Closed takes its resolver from a Filter branch; BuildProject,
            /// StartDate and EndDate call resolvers directly under BuildRunList. Keep this in mind
            /// when looking up the matching resolver.
            /// </summary>
            internal static class BuildRunList {
                /// <summary>
                /// Closed filter for build runs. Its renderer comes from the BuildRunList branch,
                /// not the shared ShowClosedItems used by the other list items.
                /// </summary>
                [FilterItemName("Reports/BuildRunList/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta) {
                    return new DefaultItem(
                        "Reports/BuildRunList/Closed",
                        ResolverManager.Reports.BuildRunList.Filter.Closed(filterMeta),
                        RendererManager.Reports.BuildRunList.Closed(filterMeta)
                    );
                }
                /// <summary>
                /// Build project filter for the build run list. It shares nothing with the add
                /// list's BuildProject item except the name.
                /// </summary>
                [FilterItemName("Reports/BuildRunList/BuildProject")]
                internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
                    return new DefaultItem(
                        "Reports/BuildRunList/BuildProject",
                        ResolverManager.Reports.BuildRunList.BuildProject(filterMeta),
                        RendererManager.Reports.BuildRunList.BuildProject(filterMeta)
                    );
                }
                /// <summary>
                /// The start date is its own item with its own resolver. Nothing here links it to
                /// EndDate or orders the two, so any check that the start comes before the end has
                /// to happen elsewhere.
                /// </summary>
                [FilterItemName("Reports/BuildRunList/StartDate")]
                internal static IFilterItem StartDate(IFilterMeta filterMeta) {
                    return new DefaultItem(
                        "Reports/BuildRunList/StartDate",
                        ResolverManager.Reports.BuildRunList.StartDate(filterMeta),
                        RendererManager.Reports.BuildRunList.StartDate(filterMeta)
                    );
                }
                /// <summary>
                /// End date filter, built independently of StartDate with its own key, resolver and
                /// renderer.
                /// </summary>
                [FilterItemName("Reports/BuildRunList/EndDate")]
                internal static IFilterItem EndDate(IFilterMeta filterMeta) {
                    return new DefaultItem(
                        "Reports/BuildRunList/EndDate",
                        ResolverManager.Reports.BuildRunList.EndDate(filterMeta),
                        RendererManager.Reports.BuildRunList.EndDate(filterMeta)
                    );
                }
            }
            /// <summary>
            /// Builds has one list, BuildRunContents, whose items pick a build project and a start
            /// and end build run.
            /// </summary>
            internal static class Builds {
                internal static class BuildRunContents {
                    /// <summary>
                    /// Build project filter for the build run contents report. Both halves come
                    /// from the BuildRunContents branches.
                    /// </summary>
                    [FilterItemName("Reports/Builds/BuildRunContents/BuildProject")]
                    internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Builds/BuildRunContents/BuildProject",
                            ResolverManager.Reports.Builds.BuildRunContents.BuildProject(filterMeta),
                            RendererManager.Reports.Builds.BuildRunContents.BuildProject(filterMeta)
                        );
                    }
                    /// <summary>
                    /// Start build run filter. Like the date pair above, it is built separately
                    /// from EndBuildRun, and nothing in this method links the two.
                    /// </summary>
                    [FilterItemName("Reports/Builds/BuildRunContents/StartBuildRun")]
                    internal static IFilterItem StartBuildRun(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Builds/BuildRunContents/StartBuildRun",
                            ResolverManager.Reports.Builds.BuildRunContents.StartBuildRun(filterMeta),
                            RendererManager.Reports.Builds.BuildRunContents.StartBuildRun(filterMeta)
                        );
                    }
                    /// <summary>
                    /// End build run filter, the counterpart of StartBuildRun.
                    /// </summary>
                    [FilterItemName("Reports/Builds/BuildRunContents/EndBuildRun")]
                    internal static IFilterItem EndBuildRun(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Builds/BuildRunContents/EndBuildRun",
                            ResolverManager.Reports.Builds.BuildRunContents.EndBuildRun(filterMeta),
                            RendererManager.Reports.Builds.BuildRunContents.EndBuildRun(filterMeta)
                        );
                    }
                }
            }
            internal static partial class Lists {
                /// <summary>
                /// Report-side retrospective list, separate from Adapting's RetrospectivesList. Its
                /// keys are named after the controls (Dropdown, Checkbox) while the resolvers use
                /// the plain names Timebox, Team and ShowClosed.
                /// </summary>
                internal static class RetrospectiveList {
                    [FilterItemName("Reports/Lists/RetrospectiveList/TimeboxDropdown")]
                    internal static IFilterItem TimeboxDropdown(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Lists/RetrospectiveList/TimeboxDropdown",
                            ResolverManager.Reports.Lists.RetrospectiveList.Timebox(filterMeta),
                            RendererManager.Reports.Lists.RetrospectiveList.TimeboxDropdown(filterMeta)
                        );
                    }
                    [FilterItemName("Reports/Lists/RetrospectiveList/TeamDropdown")]
                    internal static IFilterItem TeamDropdown(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Lists/RetrospectiveList/TeamDropdown",
                            ResolverManager.Reports.Lists.RetrospectiveList.Team(filterMeta),
                            RendererManager.Reports.Lists.RetrospectiveList.TeamDropdown(filterMeta)
                        );
                    }
                    [FilterItemName("Reports/Lists/RetrospectiveList/ShowClosedCheckbox")]
                    internal static IFilterItem ShowClosedCheckbox(IFilterMeta filterMeta) {
                        return new DefaultItem(
                            "Reports/Lists/RetrospectiveList/ShowClosedCheckbox",
                            ResolverManager.Reports.Lists.RetrospectiveList.ShowClosed(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta));
                    }
                }
                internal static class DefectList {
                    internal static class Filter {
                        /// <summary>
                        /// Timebox filter for the defect list. Both halves come from the
                        /// DefectList.Filter branches.
                        /// </summary>
                        [FilterItemName("Reports/Lists/DefectList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Timebox",
                                ResolverManager.Reports.Lists.DefectList.Filter.Timebox(filterMeta),
                                RendererManager.Reports.Lists.DefectList.Filter.Timebox(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Epic filter for the defect list. It is the only item in this file that
                        /// calls two resolvers, because the epic lookup's query is made from the
                        /// Closed resolver as well as filterMeta.
                        /// </summary>
                        [FilterItemName("Reports/Lists/DefectList/Filter/Epic")]
                        internal static IFilterItem Epic(IFilterMeta filterMeta) {
                            // Resolver for the epic selection itself, later handed to DefaultItem
                            // as this item's own resolver.
                            var filter = ResolverManager.Reports.Lists.DefectList.Filter.Epic(filterMeta);
                            // The same resolver method that the DefectList Closed item below uses.
                            // Passing it into the epic query ties the epic lookup to the closed
                            // filter's resolver.
                            var epicExcludeClosedFilter = ResolverManager.Reports.Lists.DefectList.Filter.Closed(filterMeta);

                            // Uses LookupFilter with EpicConfiguration rather than
                            // MemberLookupFilter. The call to
                            // QueryManager.Common_Epic_ConditionallyExcludeClosed runs while this
                            // item is built, with the Closed resolver and filterMeta, and its
                            // result is stored as the configuration's Query.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Epic",
                                filter,
                                new LookupFilter(
                                    filterMeta,
                                    new Renderers.LookupFilterConfiguration.EpicConfiguration {
                                        Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(epicExcludeClosedFilter, filterMeta)
                                    }
                                )
                            );
                        }
                        [FilterItemName("Reports/Lists/DefectList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            // Team filter for the defect list, using its own renderer branch
                            // rather than the general TeamDropdownAll that EffortList uses.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Team",
                                ResolverManager.Reports.Lists.DefectList.Filter.Team(filterMeta),
                                RendererManager.Reports.Lists.DefectList.Filter.Team(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/DefectList/Filter/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            // Theme filter using the general ThemeDropdownAll renderer, which
                            // EffortList's Theme also uses.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Theme",
                                ResolverManager.Reports.Lists.DefectList.Filter.Theme(filterMeta),
                                RendererManager.ThemeDropdownAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/DefectList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            // OwnerLookupAll is shared by the owner items of the DefectList,
                            // IssueList, RequestList and ScopeList reports, unlike the inline
                            // MemberLookupFilter used on the planning screens.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Owner",
                                ResolverManager.Reports.Lists.DefectList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/DefectList/Filter/Status")]
                        internal static IFilterItem Status(IFilterMeta filterMeta) {
                            // The renderer is DefectList.Filter.StoryStatus, while the key and
                            // resolver say Status.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Status",
                                ResolverManager.Reports.Lists.DefectList.Filter.Status(filterMeta),
                                RendererManager.Reports.Lists.DefectList.Filter.StoryStatus(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/DefectList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta) {
                            // Closed filter for the defect list. Its resolver is also passed into
                            // the epic lookup's query above, so changing this resolver changes
                            // both items.
                            return new DefaultItem(
                                "Reports/Lists/DefectList/Filter/Closed",
                                ResolverManager.Reports.Lists.DefectList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                    }
                }
                internal static class EffortList {
                    internal static class Filter {
                        /// <summary>
                        /// Timebox filter for the effort list, wired through the EffortList.Filter
                        /// branches.
                        /// </summary>
                        [FilterItemName("Reports/Lists/EffortList/Filter/Timebox")]
                        internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/EffortList/Filter/Timebox",
                                ResolverManager.Reports.Lists.EffortList.Filter.Timebox(filterMeta),
                                RendererManager.Reports.Lists.EffortList.Filter.Timebox(filterMeta)
                            );
                        }
                        /// <summary>
                        /// Member filter for the effort list. The renderer comes from this list's
                        /// own branch, not from the owner lookups used elsewhere.
                        /// </summary>
                        [FilterItemName("Reports/Lists/EffortList/Filter/Member")]
                        internal static IFilterItem Member(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/EffortList/Filter/Member",
                                ResolverManager.Reports.Lists.EffortList.Filter.Member(filterMeta),
                                RendererManager.Reports.Lists.EffortList.Filter.Member(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/EffortList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            // Team filter using the general TeamDropdownAll renderer.
                            return new DefaultItem(
                                "Reports/Lists/EffortList/Filter/Team",
                                ResolverManager.Reports.Lists.EffortList.Filter.Team(filterMeta),
                                RendererManager.TeamDropdownAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/EffortList/Filter/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            // Theme filter using ThemeDropdownAll, like the defect list's Theme.
                            return new DefaultItem(
                                "Reports/Lists/EffortList/Filter/Theme",
                                ResolverManager.Reports.Lists.EffortList.Filter.Theme(filterMeta),
                                RendererManager.ThemeDropdownAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/EffortList/Filter/ClosedTimebox")]
                        internal static IFilterItem ClosedTimebox(IFilterMeta filterMeta) {
                            // Uses ShowClosedTimebox rather than ShowClosedItems. The same
                            // renderer backs IterationList's ShowClosed.
                            return new DefaultItem(
                                "Reports/Lists/EffortList/Filter/ClosedTimebox",
                                ResolverManager.Reports.Lists.EffortList.Filter.ClosedTimebox(filterMeta),
                                RendererManager.ShowClosedTimebox(filterMeta));
                        }
                    }
                }
                internal static class IssueList {
                    internal static class Filter {
                        /// <summary>
                        /// Owner filter for the issue list, built on the shared OwnerLookupAll
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Reports/Lists/IssueList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/IssueList/Filter/Owner",
                                ResolverManager.Reports.Lists.IssueList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/IssueList/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta) {
                            // Team filter for the issue list. The renderer comes from
                            // IssueList.Filter, not a general team dropdown.
                            return new DefaultItem(
                                "Reports/Lists/IssueList/Filter/Team",
                                ResolverManager.Reports.Lists.IssueList.Filter.Team(filterMeta),
                                RendererManager.Reports.Lists.IssueList.Filter.Team(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/IssueList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta) {
                            // Closed filter for the issue list, using the shared ShowClosedItems
                            // renderer.
                            return new DefaultItem(
                                "Reports/Lists/IssueList/Filter/Closed",
                                ResolverManager.Reports.Lists.IssueList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                    }
                }
                internal static class IterationList {
                    internal static class Filter {
                        /// <summary>
                        /// The key has a Filter segment but the resolver and renderer do not: both
                        /// are called directly under IterationList.
                        /// </summary>
                        [FilterItemName("Reports/Lists/IterationList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/IterationList/Filter/Owner",
                                ResolverManager.Reports.Lists.IterationList.Owner(filterMeta),
                                RendererManager.Reports.Lists.IterationList.Owner(filterMeta)
                            );
                        }
                        /// <summary>
                        /// The key says ShowClosed and the resolver Closed. The renderer is
                        /// ShowClosedTimebox, shared with EffortList's ClosedTimebox.
                        /// </summary>
                        [FilterItemName("Reports/Lists/IterationList/Filter/ShowClosed")]
                        internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/IterationList/Filter/ShowClosed",
                                ResolverManager.Reports.Lists.IterationList.Closed(filterMeta),
                                RendererManager.ShowClosedTimebox(filterMeta)
                            );
                        }
                    }
                }
                internal static class MemberList {
                    internal static class Filter {
                        /// <summary>
                        /// The member group filter is rendered by the general MemberLabelDropdown,
                        /// while its resolver is specific to the member list.
                        /// </summary>
                        [FilterItemName("Reports/Lists/MemberList/Filter/MemberGroup")]
                        internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/MemberList/Filter/MemberGroup",
                                ResolverManager.Reports.Lists.MemberList.Filter.MemberGroup(filterMeta),
                                RendererManager.MemberLabelDropdown(filterMeta)
                            );
                        }
                    }
                }
                internal static class RequestList {
                    internal static class Filter {
                        /// <summary>
                        /// Owner filter for the request list, on the shared OwnerLookupAll
                        /// renderer.
                        /// </summary>
                        [FilterItemName("Reports/Lists/RequestList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/RequestList/Filter/Owner",
                                ResolverManager.Reports.Lists.RequestList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta)
                            );
                        }
                        [FilterItemName("Reports/Lists/RequestList/Filter/Closed")]
                        internal static IFilterItem Closed(IFilterMeta filterMeta) {
                            // Closed filter for the request list, using the shared ShowClosedItems
                            // renderer.
                            return new DefaultItem(
                                "Reports/Lists/RequestList/Filter/Closed",
                                ResolverManager.Reports.Lists.RequestList.Filter.Closed(filterMeta),
                                RendererManager.ShowClosedItems(filterMeta)
                            );
                        }
                    }
                }
                internal static class ScopeList {
                    internal static class Filter {
                        /// <summary>
                        /// The scope list has only this owner item, which uses the same
                        /// OwnerLookupAll renderer as the other report owner filters.
                        /// </summary>
                        [FilterItemName("Reports/Lists/ScopeList/Filter/Owner")]
                        internal static IFilterItem Owner(IFilterMeta filterMeta) {
                            return new DefaultItem(
                                "Reports/Lists/ScopeList/Filter/Owner",
                                ResolverManager.Reports.Lists.ScopeList.Filter.Owner(filterMeta),
                                RendererManager.OwnerLookupAll(filterMeta)
                            );
                        }
                    }
                }
            }
        }
    }
}
