/*
 * Builds the filter items for the planning room's epic board, roadmapping view, issue, request and
 * release-scheduling lists, add and remove member dialogs, and dependency board. Every factory
 * takes the caller's IFilterMeta. All but one return a DefaultItem that pairs a key string with a
 * resolver from ResolverManager and either a renderer from RendererManager or an inline lookup
 * filter, each built from that same meta. The one exception is HideEpics, which yields a NoOpItem
 * when the Epic asset type is not visible. Nothing is stored in these classes, so the factories
 * can be called in any order.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using ElviRa.Web.Util.Filters.Renderers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util.Filters {
	internal static partial class FilterItemManager {
	    internal static partial class PlanningRoom {
            internal static partial class EpicBoard {
                 /// <summary>
                 /// In every factory of this file, the key in the attribute and the first
                 /// DefaultItem argument are the same string, so renaming a filter means editing
                 /// both. The target-team renderer comes from the WorkitemPlanning.EpicBoard branch
                 /// of RendererManager rather than from a PlanningRoom branch.
                 /// </summary>
                 [FilterItemName("PlanningRoom/EpicBoard/Filter/TargetTeam")]
                internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/TargetTeam", ResolverManager.PlanningRoom.EpicBoard.Filter.TargetTeam(filterMeta), RendererManager.Planning.WorkitemPlanning.EpicBoard.TargetTeam(filterMeta));
                }
               /// <summary>
               /// Resolver and renderer are built from the same filterMeta. The renderer is the
               /// shared root ShowBlocked one, not one specific to the epic board.
               /// </summary>
               [FilterItemName("PlanningRoom/EpicBoard/Filter/ShowBlocked")]
                internal static IFilterItem ShowBlocked(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/ShowBlocked", ResolverManager.PlanningRoom.EpicBoard.Filter.ShowBlocked(filterMeta), RendererManager.ShowBlocked(filterMeta));
                }
                /// <summary>
                /// Uses the root ShowClosedItems renderer, which the Roadmapping and RequestBoard
                /// closed toggles and the IssueList, RequestList and ReleaseSchedulingList inactive
                /// toggles also use. A change to that renderer therefore reaches all six items.
                /// </summary>
                [FilterItemName("PlanningRoom/EpicBoard/Filter/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/EpicBoard/Filter/ShowClosed", ResolverManager.PlanningRoom.EpicBoard.Filter.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            /// <summary>
            /// Most roadmapping factories pair a PlanningRoom.Roadmapping.Filter resolver with a
            /// RendererManager renderer. The Epic, EpicRoot, Owner and StrategicTheme items instead
            /// build lookup filters inline with their own configuration objects.
            /// </summary>
            internal static class Roadmapping {
               [FilterItemName("PlanningRoom/Roadmapping/Filter/NamedRoadmap")]
                internal static IFilterItem NamedRoadmap(IFilterMeta filterMeta) {
                    // The arguments are evaluated left to right, so the resolver is created before
                    // the renderer. Both receive the same meta instance.
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/NamedRoadmap",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.NamedRoadmap(filterMeta),
                        RendererManager.PlanningRoom.Roadmapping.NamedRoadmap(filterMeta));
                }


                [FilterItemName("PlanningRoom/Roadmapping/Filter/Category")]
                internal static IFilterItem Category(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/Category",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.Category(filterMeta),
                        RendererManager.PlanningRoom.Roadmapping.Category(filterMeta));
                }

                /// <summary>
                /// ColorBy is built exactly like the data filters around it: a resolver and a
                /// renderer from the Roadmapping branches of their managers under one key.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/ColorBy")]
                internal static IFilterItem ColorBy(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/ColorBy",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.ColorBy(filterMeta),
                        RendererManager.PlanningRoom.Roadmapping.ColorBy(filterMeta));
                }

                [FilterItemName("PlanningRoom/Roadmapping/Filter/GroupBy")]
                internal static IFilterItem GroupBy(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/GroupBy",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.GroupBy(filterMeta),
                        RendererManager.PlanningRoom.Roadmapping.GroupBy(filterMeta));
                }
 
                [FilterItemName("PlanningRoom/Roadmapping/Filter/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/Status", 
                        ResolverManager.PlanningRoom.Roadmapping.Filter.Status(filterMeta),
                        RendererManager.PlanningRoom.Roadmapping.Status(filterMeta));
                }

                /// <summary>
                /// The resolver sits in the PlanningRoom.Roadmapping.Filter branch, but the
                /// renderer is taken from Planning.WorkitemPlanning.Roadmapping. The two halves of
                /// this item are therefore looked up in differently named branches. TargetTeam
                /// below is built the same way.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/Team",  
                        ResolverManager.PlanningRoom.Roadmapping.Filter.Team(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.Roadmapping.Team(filterMeta));
                }

                  [FilterItemName("PlanningRoom/Roadmapping/Filter/TargetTeam")]
                internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/TargetTeam",  
                        ResolverManager.PlanningRoom.Roadmapping.Filter.TargetTeam(filterMeta),
                        RendererManager.Planning.WorkitemPlanning.Roadmapping.TargetTeam(filterMeta));
                }

                /// <summary>
                /// The lookup's candidate query is always Common_Epic_ExcludeClosed. Neither this
                /// class's ShowClosed item nor any include-closed resolver is passed in. This
                /// differs from the dependency board's epic lookups, which hand an include-closed
                /// resolver to the conditional query.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/Epic",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.Epic(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                            Query = QueryManager.Common_Epic_ExcludeClosed(filterMeta)
                        }));
                }

                /// <summary>
                /// Uses the same fixed ExcludeClosed query as Epic above; only the configuration
                /// type, EpicRootConfiguration, differs between the two lookups.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/EpicRoot")]
                internal static IFilterItem EpicRoot(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/EpicRoot",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.EpicRoot(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                            Query = QueryManager.Common_Epic_ExcludeClosed(filterMeta)
                        }));
                }

                /// <summary>
                /// The owner lookup is a MemberLookupFilter rather than a LookupFilter, with
                /// CoerceAction set to OidCollection. The IssueList, RequestList,
                /// ReleaseSchedulingList and dependency-board backlog owners repeat this exact
                /// configuration, so they change together only if each is edited.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/Owner",  
                        ResolverManager.PlanningRoom.Roadmapping.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                            CoerceAction = CoerceType.OidCollection
                        }));
                }

                /// <summary>
                /// No Query is assigned to the StrategicThemeConfiguration here. The lookup
                /// therefore runs with whatever that configuration holds without one, unlike the
                /// epic lookups in this class.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/StrategicTheme")]
                internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/StrategicTheme",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicTheme(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration()));
                }

                /// <summary>
                /// The level selector uses a root RendererManager renderer, not one under
                /// PlanningRoom.Roadmapping, while its resolver stays in the roadmapping branch.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel")]
                internal static IFilterItem StrategicThemesLevel(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicThemesLevel(filterMeta),
                        RendererManager.StrategicThemesLevel(filterMeta));
                }

                [FilterItemName("PlanningRoom/Roadmapping/Filter/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/ShowClosed",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.ShowClosed(filterMeta),
                        RendererManager.ShowClosedItems(filterMeta));
                }

                /// <summary>
                /// The tracked-only toggle, like the closed toggle above it, pairs a view-specific
                /// resolver with a renderer shared from the root of RendererManager.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/TrackedOnly")]
                internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/TrackedOnly",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.TrackedOnly(filterMeta),
                        RendererManager.TrackedOnly(filterMeta));
                }

                /// <summary>
                /// The root EffectiveAssetState renderer is shared with ReleaseSchedulingList and
                /// the dependency-board backlog. Each view keeps its own resolver, so only the
                /// rendering is common.
                /// </summary>
                [FilterItemName("PlanningRoom/Roadmapping/Filter/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/Roadmapping/Filter/EffectiveAssetState",
                        ResolverManager.PlanningRoom.Roadmapping.Filter.EffectiveAssetState(filterMeta),
                        RendererManager.EffectiveAssetState(filterMeta));
                }
            }
            /// <summary>
            /// Keys in this class, RequestList and ReleaseSchedulingList omit the "/Filter/"
            /// segment that the other classes put in their keys. The attribute strings match that,
            /// but the resolvers here are still reached through a Filter level.
            /// </summary>
            internal static class IssueList {
                [FilterItemName("PlanningRoom/IssueList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    // Same owner lookup configuration as Roadmapping.Owner, with CoerceAction set
                    // to OidCollection, but resolved through the IssueList resolver.
                    return new DefaultItem("PlanningRoom/IssueList/Owner",  
                        ResolverManager.PlanningRoom.IssueList.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                            CoerceAction = CoerceType.OidCollection
                        }));
                }

                [FilterItemName("PlanningRoom/IssueList/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/IssueList/Team",  
                        ResolverManager.PlanningRoom.IssueList.Filter.Team(filterMeta),
                        RendererManager.PlanningRoom.IssueList.Team(filterMeta));
                }

                /// <summary>
                /// The inactive toggle reuses the ShowClosedItems renderer. So the key and resolver
                /// say "Inactive" while the displayed control is the shared closed-items one.
                /// </summary>
                [FilterItemName("PlanningRoom/IssueList/Inactive")]
                internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/IssueList/Inactive", 
                        ResolverManager.PlanningRoom.IssueList.Filter.Inactive(filterMeta),
                        RendererManager.ShowClosedItems(filterMeta));
                }
            }
            /// <summary>
            /// Holds only an owner and an inactive item, each built exactly as its IssueList
            /// counterpart but with RequestList resolvers.
            /// </summary>
            internal static class RequestList {
                [FilterItemName("PlanningRoom/RequestList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/RequestList/Owner",  
                        ResolverManager.PlanningRoom.RequestList.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                            CoerceAction = CoerceType.OidCollection
                        }));
                }

                [FilterItemName("PlanningRoom/RequestList/Inactive")]
                internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/RequestList/Inactive", 
                        ResolverManager.PlanningRoom.RequestList.Filter.Inactive(filterMeta),
                        RendererManager.ShowClosedItems(filterMeta));
                }
            }
            /// <summary>
            /// Unlike the list views, the board's owner lookup passes a bare OwnerConfiguration.
            /// CoerceAction is left at whatever the configuration defaults to, instead of
            /// OidCollection.
            /// </summary>
            internal static class RequestBoard {
                [FilterItemName("PlanningRoom/RequestBoard/Filter/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/RequestBoard/Filter/Owner",  
                        ResolverManager.PlanningRoom.RequestBoard.Filter.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration()));
                }

                [FilterItemName("PlanningRoom/RequestBoard/Filter/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                    // Same closed-items pairing as EpicBoard.ShowClosed, but with the request
                    // board's resolver.
                    return new DefaultItem("PlanningRoom/RequestBoard/Filter/ShowClosed", ResolverManager.PlanningRoom.RequestBoard.Filter.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            /// <summary>
            /// Resolvers here come straight from
            /// ResolverManager.PlanningRoom.ReleaseSchedulingList, without the Filter level that
            /// the other views go through.
            /// </summary>
            internal static class ReleaseSchedulingList {
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Timebox")]
                internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Timebox",  
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Timebox(filterMeta),
                        RendererManager.PlanningRoom.ReleaseSchedulingList.Timebox(filterMeta));
                }

                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Team",  
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Team(filterMeta),
                        RendererManager.PlanningRoom.ReleaseSchedulingList.Team(filterMeta));
                }

                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Theme", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Theme(filterMeta),
                        RendererManager.PlanningRoom.ReleaseSchedulingList.Theme(filterMeta));
                }

                /// <summary>
                /// This epic lookup sets no Query, so it is not narrowed by the ExcludeClosed query
                /// that Roadmapping.Epic and the dependency-board lookups apply.
                /// </summary>
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Epic", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Epic(filterMeta),
                        new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration()));
                }

                /// <summary>
                /// Owner lookup with CoerceAction set to OidCollection, as in the other list views.
                /// </summary>
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Owner", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Owner(filterMeta),
                        new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                            CoerceAction = CoerceType.OidCollection
                        }));
                }

                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Status", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Status(filterMeta),
                        RendererManager.PlanningRoom.ReleaseSchedulingList.Status(filterMeta));
                }

                [FilterItemName("PlanningRoom/ReleaseSchedulingList/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/AssetType", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.AssetType(filterMeta),
                        RendererManager.PlanningRoom.ReleaseSchedulingList.AssetType(filterMeta));
                }

                /// <summary>
                /// The only factory here with a branch, and the only one that can return something
                /// other than a DefaultItem. Callers still always receive an IFilterItem, never
                /// null.
                /// </summary>
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/HideEpics")]
                internal static IFilterItem HideEpics(IFilterMeta filterMeta) {
                    // Visibility of the Epic asset type is checked on each call. The result
                    // therefore depends on visibility at the time of the call, not on anything
                    // fixed when the class loads.
                    if(Helper.ToAssetType("Epic").IsVisible()) {
                        // The resolver and renderer are only created on this branch, so neither is
                        // built when epics are hidden.
                        return new DefaultItem("PlanningRoom/ReleaseSchedulingList/HideEpics", 
                            ResolverManager.PlanningRoom.ReleaseSchedulingList.HideEpics(filterMeta),
                            RendererManager.PlanningRoom.ReleaseSchedulingList.HideEpics(filterMeta));
                    }

                    // NoOpItem is given neither the key nor filterMeta. When Epic is not visible,
                    // no item carrying the HideEpics key is produced.
                    return new NoOpItem();
                }

                /// <summary>
                /// Another inactive toggle rendered by the shared ShowClosedItems renderer.
                /// </summary>
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/Inactive")]
                internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/Inactive", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.Inactive(filterMeta),
                        RendererManager.ShowClosedItems(filterMeta));
                }

                /// <summary>
                /// Shares the root EffectiveAssetState renderer with Roadmapping and the backlog.
                /// </summary>
                [FilterItemName("PlanningRoom/ReleaseSchedulingList/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                    return new DefaultItem("PlanningRoom/ReleaseSchedulingList/EffectiveAssetState", 
                        ResolverManager.PlanningRoom.ReleaseSchedulingList.EffectiveAssetState(filterMeta),
                        RendererManager.EffectiveAssetState(filterMeta));
                }
            }
            /// <summary>
            /// The member dialog filters sit one level deeper, under a nested Filter class. That
            /// mirrors the ResolverManager and RendererManager paths they call.
            /// </summary>
            internal static class RemoveMember {
                internal static class Filter {
                    /// <summary>
                    /// The inactive toggle here uses ShowInactiveMembers rather than
                    /// ShowClosedItems; no other factory in this file uses that renderer.
                    /// </summary>
                    [FilterItemName("PlanningRoom/RemoveMember/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/RemoveMember/Filter/Inactive",
                            ResolverManager.PlanningRoom.RemoveMember.Filter.Inactive(filterMeta),
                            RendererManager.ShowInactiveMembers(filterMeta));
                    }

                    /// <summary>
                    /// MemberGroup and Project mirror AddMember's items, but use RemoveMember
                    /// resolvers and renderers. A change to one dialog's filters is not picked up
                    /// by the other.
                    /// </summary>
                    [FilterItemName("PlanningRoom/RemoveMember/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/RemoveMember/Filter/MemberGroup",
                            ResolverManager.PlanningRoom.RemoveMember.Filter.MemberGroup(filterMeta),
                            RendererManager.PlanningRoom.RemoveMember.Filter.MemberGroup(filterMeta));
                    }

                    [FilterItemName("PlanningRoom/RemoveMember/Filter/Project")]
                    internal static IFilterItem Project(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/RemoveMember/Filter/Project",
                            ResolverManager.PlanningRoom.RemoveMember.Filter.Project(filterMeta),
                            RendererManager.PlanningRoom.RemoveMember.Filter.Project(filterMeta));
                    }
                }
            }
            /// <summary>
            /// Has only MemberGroup and Project; unlike RemoveMember, there is no inactive toggle
            /// here.
            /// </summary>
            internal static class AddMember {
                internal static class Filter {
                    [FilterItemName("PlanningRoom/AddMember/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/AddMember/Filter/MemberGroup",
                            ResolverManager.PlanningRoom.AddMember.Filter.MemberGroup(filterMeta),
                            RendererManager.PlanningRoom.AddMember.Filter.MemberGroup(filterMeta));
                    }

                    [FilterItemName("PlanningRoom/AddMember/Filter/Project")]
                    internal static IFilterItem Project(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/AddMember/Filter/Project",
                            ResolverManager.PlanningRoom.AddMember.Filter.Project(filterMeta),
                            RendererManager.PlanningRoom.AddMember.Filter.Project(filterMeta));
                    }
                }
            }
            internal static partial class DependencyBoard {
                /// <summary>
                /// In the dependency board's backlog filters, the Epic lookup's query depends on
                /// the backlog's IncludeClosed resolver rather than on a fixed query.
                /// </summary>
                internal static class BackLog {
                     [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/AssetType")]
                    internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/AssetType",
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.AssetType(filterMeta),
                            RendererManager.PlanningRoom.DependencyBoard.BackLog.AssetType(filterMeta));
                    }

                    /// <summary>
                    /// Owner lookup configured as in the list views, with CoerceAction set to
                    /// OidCollection.
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/Owner",  
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {
                                CoerceAction = CoerceType.OidCollection
                            }));
                    }

                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/Priority")]
                    internal static IFilterItem Priority(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/Priority",  
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Priority(filterMeta),
                            RendererManager.PlanningRoom.DependencyBoard.BackLog.Priority(filterMeta));
                    }

                    /// <summary>
                    /// The theme filter uses the root ThemeDropdown renderer instead of a
                    /// backlog-specific one.
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/Theme")]
                    internal static IFilterItem Theme(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/Theme", 
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Theme(filterMeta),
                            RendererManager.ThemeDropdown(filterMeta));
                    }

                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/Epic")]
                    internal static IFilterItem Epic(IFilterMeta filterMeta) {
                        // The include-closed resolver is built first, then passed with the meta to
                        // Common_Epic_ConditionallyExcludeClosed. The lookup's query is therefore
                        // tied to that resolver rather than being the fixed ExcludeClosed query
                        // Roadmapping uses.
                        var includeClosedResolver = ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.IncludeClosed(filterMeta);
                        // A separate Epic resolver is built for the item itself, so this factory
                        // requests two resolvers from the backlog branch on each call.
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/Epic",
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Epic(filterMeta),
                            new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(includeClosedResolver, filterMeta)
                            }));
                    }

                    /// <summary>
                    /// Shares the root EffectiveAssetState renderer with the other views.
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
                    internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState", 
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta),
                            RendererManager.EffectiveAssetState(filterMeta));
                    }

                    [FilterItemName("PlanningRoom/DependencyBoard/BackLog/Filter/Status")]
                    internal static IFilterItem Status(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/BackLog/Filter/Status",  
                            ResolverManager.PlanningRoom.DependencyBoard.BackLog.Filter.Status(filterMeta),
                            RendererManager.PlanningRoom.DependencyBoard.BackLog.Status(filterMeta));
                    }
                }
                internal static partial class Epic {
                    /// <summary>
                    /// As in Roadmapping, the strategic theme lookup is created without assigning a
                    /// Query.
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
                    internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
                        return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme",
                            ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),
                            new LookupFilter(filterMeta, new LookupFilterConfiguration.StrategicThemeConfiguration()));
                    }

                    /// <summary>
                    /// C# forbids a member from sharing its enclosing class's name. The factory is
                    /// therefore EpicFilter, while its key still ends in "/Epic".
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Epic")]
                    internal static IFilterItem EpicFilter(IFilterMeta filterMeta) {
                        // The include-closed resolver comes from this board's Epic.Filter branch,
                        // not from the backlog's. The backlog and epic panels' lookups are thus
                        // driven by different resolvers.
                        var includeClosedResolver = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
                        return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Epic",
                            ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Epic(filterMeta),
                            new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicConfiguration {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(includeClosedResolver, filterMeta)
                            }));
                    }


                    /// <summary>
                    /// Named EpicRootFilter to match EpicFilter. The key ends in "/EpicRoot" and
                    /// the configuration is EpicRootConfiguration.
                    /// </summary>
                    [FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot")]
                    internal static IFilterItem EpicRootFilter(IFilterMeta filterMeta) {
                        // The include-closed resolver is requested again here rather than taken
                        // from EpicFilter. Each root-epic lookup gets its own resolver for the
                        // same meta before the conditional query is built.
                        var includeClosedResolver = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
                        return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot",
                            ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),
                            new LookupFilter(filterMeta, new LookupFilterConfiguration.EpicRootConfiguration {
                                Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(includeClosedResolver, filterMeta)
                            }));
                    }
                }
            }
        }
	}
}
