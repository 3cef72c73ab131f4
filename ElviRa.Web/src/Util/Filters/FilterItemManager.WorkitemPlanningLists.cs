/*
 * Builds the filter items for the work-item planning lists and the dependency board, with one
 * static factory method per item, each tagged with a FilterItemName whose path string also becomes
 * the item's name. Every method takes the caller's IFilterMeta and passes it to a resolver from
 * ResolverManager and to a renderer. The renderer is either taken from RendererManager or built on
 * the spot as a MemberLookupFilter or LookupFilter. The method then wraps name, resolver and
 * renderer in a new DefaultItem. Nothing is kept between calls, so each call returns a fresh item.
 * A few lookups also fetch a second resolver that goes only to QueryManager to build the lookup's
 * query.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class FilterItemManager {
		internal static partial class Planning {

			internal static partial class WorkitemPlanning {
				internal static partial class TeamForecast {
					/// <summary>
					/// Show-closed toggle for the team forecast. In every method of this file the
					/// attribute path and the first DefaultItem argument are the same literal, so a
					/// rename has to change both strings to keep them equal.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/ShowClosed")]
					internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
						// The renderer is the shared RendererManager.ShowClosedItems rather than a
						// TeamForecast-specific one, so only the resolver ties this item to the
						// team forecast list.
						return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/ShowClosed",
							ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.ShowClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta)
						);
					}

					/// <summary>
					/// Tracked-only item: the resolver comes from the TeamForecast filter branch
					/// and the renderer from the shared RendererManager.TrackedOnly.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/TrackedOnly")]
					internal static IFilterItem TrackedOnly(IFilterMeta filterMeta) {
						// The same filterMeta instance goes to both the resolver and the renderer,
						// so both halves of the item see the same filter context.
						return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/TrackedOnly",
							ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.TrackedOnly(filterMeta), 
							RendererManager.TrackedOnly(filterMeta));
					}

					/// <summary>
					/// Pairs a list-specific EffectiveAssetState resolver with the shared
					/// RendererManager.EffectiveAssetState renderer. The TaskTestList,
					/// ThemeStoryList and dependency board backlog items repeat this pairing, each
					/// with its own resolver.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TeamForecast/Filter/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/TeamForecast/Filter/EffectiveAssetState",
							ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EffectiveAssetState(filterMeta),
							RendererManager.EffectiveAssetState(filterMeta)
						);
					}
				}

                /// <summary>
                /// Unlike TeamForecast this class is not partial, so all of its items are declared
                /// in this block. Its keys keep the /Filter/ segment, matching the ResolverManager
                /// path they draw on.
                /// </summary>
                internal static class ProjectTimeline {
                    [FilterItemName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Status")]
                    internal static IFilterItem Status(IFilterMeta filterMeta)
                    {
                        // Both resolver and renderer come from ProjectTimeline-specific branches,
                        // so any status behaviour particular to the timeline lives in those two
                        // managers and not here.
                        return new DefaultItem("Planning/WorkitemPlanning/ProjectTimeline/Filter/Status",
                            ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.Status(filterMeta),
                            RendererManager.Planning.WorkitemPlanning.ProjectTimeline.Status(filterMeta)
                        );
                    }

                    /// <summary>
                    /// Owner item for the project timeline, with the renderer built inline instead
                    /// of taken from RendererManager.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta)
                    {
                        // MemberLookupFilter over an OwnerConfiguration whose CoerceAction is
                        // Helper.CoerceType.OidCollection. All six Owner items in this file build
                        // this same configuration, so a change to owner coercion must be repeated
                        // in each of them.
                        return new DefaultItem("Planning/WorkitemPlanning/ProjectTimeline/Filter/Owner",
                            ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration {CoerceAction = Helper.CoerceType.OidCollection})
                        );
                    }

                    /// <summary>
                    /// Timeline show-closed toggle, again rendered by the shared ShowClosedItems
                    /// renderer.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/ProjectTimeline/Filter/ShowClosed")]
                    internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/WorkitemPlanning/ProjectTimeline/Filter/ShowClosed",
                            ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.ShowClosed(filterMeta),
                            RendererManager.ShowClosedItems(filterMeta)
                        );
                    }

                    /// <summary>
                    /// PlanningLevel takes both halves from the ProjectTimeline branches, like
                    /// Status above.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/ProjectTimeline/Filter/PlanningLevel")]
                    internal static IFilterItem PlanningLevel(IFilterMeta filterMeta)
                    {
                        return new DefaultItem("Planning/WorkitemPlanning/ProjectTimeline/Filter/PlanningLevel",
                            ResolverManager.Planning.WorkitemPlanning.ProjectTimeline.Filter.PlanningLevel(filterMeta),
                            RendererManager.Planning.WorkitemPlanning.ProjectTimeline.PlanningLevel(filterMeta)
                        );
                    }
                }

                /// <summary>
                /// IssueList keys have no /Filter/ segment, although the resolvers come from
                /// ResolverManager...IssueList.Filter. The key strings therefore cannot be derived
                /// mechanically from the resolver path.
                /// </summary>
                internal static class IssueList {
                    [FilterItemName("Planning/WorkitemPlanning/IssueList/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta) {
                        // Same inline owner lookup as the timeline, paired here with the IssueList
                        // owner resolver.
                        return new DefaultItem("Planning/WorkitemPlanning/IssueList/Owner", 
                            ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Owner(filterMeta),
                            new MemberLookupFilter(filterMeta,new LookupFilterConfiguration.OwnerConfiguration {
                                                                        CoerceAction = Helper.CoerceType.OidCollection
                                                                    }
                            ));
                    }

                    /// <summary>
                    /// Team item with list-specific resolver and renderer.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/IssueList/Team")]
					internal static IFilterItem Team(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/IssueList/Team",
					                           ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Team(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.IssueList.Team(filterMeta));
					}

					/// <summary>
					/// Inactive reuses the ShowClosedItems renderer while its resolver is named
					/// Inactive. The renderer is shared across lists, and what is filtered is set
					/// by the resolver.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/IssueList/Inactive")]
					internal static IFilterItem Inactive(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/IssueList/Inactive",
                                               ResolverManager.Planning.WorkitemPlanning.IssueList.Filter.Inactive(filterMeta), 
                                               RendererManager.ShowClosedItems(filterMeta));
					}
				}

                /// <summary>
                /// RequestList keys, like IssueList ones, omit the /Filter/ segment that their
                /// resolver path contains.
                /// </summary>
                internal static class RequestList {
                    [FilterItemName("Planning/WorkitemPlanning/RequestList/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta) {
                        // Owner lookup for requests, built the same way as the other Owner items.
                        return  new DefaultItem("Planning/WorkitemPlanning/RequestList/Owner",
                                                ResolverManager.Planning.WorkitemPlanning.RequestList.Filter.Owner(filterMeta),
                                                new MemberLookupFilter(filterMeta,
                                                                        new LookupFilterConfiguration.OwnerConfiguration {
                                                                            CoerceAction = Helper.CoerceType.OidCollection
                                                                        }));
                    }

                    /// <summary>
                    /// Inactive for requests, following the same resolver and renderer pairing as
                    /// IssueList.Inactive.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/RequestList/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return  new DefaultItem("Planning/WorkitemPlanning/RequestList/Inactive",
                                                ResolverManager.Planning.WorkitemPlanning.RequestList.Filter.Inactive(filterMeta),
                                                RendererManager.ShowClosedItems(filterMeta));
                    }
                }

				/// <summary>
				/// RequestBoard keys, unlike RequestList, keep the /Filter/ segment.
				/// </summary>
				internal static class RequestBoard {
                    [FilterItemName("Planning/WorkitemPlanning/RequestBoard/Filter/Owner")]
                    internal static IFilterItem Owner(IFilterMeta filterMeta) {
                        // Owner lookup for the request board, with the same OwnerConfiguration and
                        // OidCollection coercion.
                        return new DefaultItem("Planning/WorkitemPlanning/RequestBoard/Filter/Owner",
                                               ResolverManager.Planning.WorkitemPlanning.RequestBoard.Filter.Owner(filterMeta),
                                               new MemberLookupFilter(filterMeta,
                                                                      new LookupFilterConfiguration.OwnerConfiguration {
                                                                                CoerceAction = Helper.CoerceType.OidCollection
                                                                            }));
                    }

                    /// <summary>
                    /// Show-closed toggle for the request board, rendered by the shared
                    /// ShowClosedItems.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/RequestBoard/Filter/ShowClosed")]
                    internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/WorkitemPlanning/RequestBoard/Filter/ShowClosed",
                                               ResolverManager.Planning.WorkitemPlanning.RequestBoard.Filter.ShowClosed(filterMeta),
                                               RendererManager.ShowClosedItems(filterMeta));
                    }
                }

				/// <summary>
				/// The largest group. Epic and BackLog each fetch a second resolver to build their
				/// lookup query, and AssetState and Closed wrap one and the same resolver with
				/// different renderers.
				/// </summary>
				internal static class TaskTestList {
					/// <summary>
					/// ShowTasksAndTests uses a top-level RendererManager renderer rather than one
					/// under the TaskTestList branch.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/ShowTasksAndTests")]
					internal static IFilterItem ShowTasksAndTests(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/ShowTasksAndTests",
						                       ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.ShowTasksAndTests(filterMeta),
							                   RendererManager.ShowTasksAndTests(filterMeta)
						);
					}
					
					/// <summary>
					/// Timebox, Team and Theme follow the plain pattern with both halves from the
					/// TaskTestList branches.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Timebox")]
					internal static IFilterItem Timebox(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Timebox",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Timebox(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.Timebox(filterMeta));
					}

					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Team")]
					internal static IFilterItem Team(IFilterMeta filterMeta) {					
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Team",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Team(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.Team(filterMeta));
					}

					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
                        return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Theme",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Theme(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.Theme(filterMeta));
					}

					/// <summary>
					/// Builds an epic lookup whose candidate query is made by QueryManager from the
					/// AssetState resolver. That is the same resolver that backs the AssetState and
					/// Closed items of this list.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Epic")]
					internal static IFilterItem Epic(IFilterMeta filterMeta) {
					    // This epic resolver becomes the item's own resolver.
					    var resolver = ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Epic(filterMeta);
					    // Fetched only for the query below; it is not passed to DefaultItem as the
					    // item's resolver.
					    var assetState = ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta);

						// The EpicConfiguration's Query is set at construction, so the lookup
						// carries a query built from the asset-state resolver obtained for this
						// call.
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Epic",resolver,
                                                new LookupFilter(filterMeta,new LookupFilterConfiguration.EpicConfiguration {
                                                                                    Query = QueryManager.Common_Epic_ConditionallyExcludeClosedBasedOnAssetState(assetState, filterMeta) 
                                                                                }));
					}
					
					/// <summary>
					/// Status with list-specific resolver and renderer.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Status",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Status(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.Status(filterMeta));
					}

					/// <summary>
					/// Shares the EffectiveAssetState renderer with the other lists and takes its
					/// resolver from TaskTestList.Filter.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/EffectiveAssetState",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.EffectiveAssetState(filterMeta),
                                               RendererManager.EffectiveAssetState(filterMeta));
					}
					
					/// <summary>
					/// The resolver comes from TaskTestList.More, not TaskTestList.Filter like its
					/// neighbours, while the key and the renderer stay with the other TaskTestList
					/// items.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Priority")]
					internal static IFilterItem Priority(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Priority",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.More.Priority(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.Priority(filterMeta));
					}
					
					/// <summary>
					/// Owner lookup with the common OwnerConfiguration and OidCollection coercion.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {						
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Owner",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Owner(filterMeta),
                                               new MemberLookupFilter(filterMeta,
                                                                      new LookupFilterConfiguration.OwnerConfiguration {
                                                                                CoerceAction = Helper.CoerceType.OidCollection
                                                                            }));
					}
					
					/// <summary>
					/// AssetType resolver from TaskTestList.Filter; compare TaskTestAssetType
					/// below.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/AssetType",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetType(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.AssetType(filterMeta));
					}
					
					/// <summary>
					/// Draws its resolver from TaskTestList.SubQuery.Filter.AssetType, a different
					/// branch from the AssetType item above. The two keys differ only by the
					/// TaskTest prefix, and each has its own renderer.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/TaskTestAssetType")]
					internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/TaskTestAssetType",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.SubQuery.Filter.AssetType(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.TaskTestList.TaskTestAssetType(filterMeta));
					}

					/// <summary>
					/// The only item in this file that passes a fourth argument, true, to
					/// DefaultItem. The effect of that flag is defined inside DefaultItem.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/AssetState")]
					internal static IFilterItem AssetState(IFilterMeta filterMeta) {
					    // Rendered with the shared AssetStateDropdown, over the resolver that
					    // Closed, Epic and BackLog also draw on.
					    return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/AssetState",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta),
                                               RendererManager.AssetStateDropdown(filterMeta),
                                               true);
					}

                    /// <summary>
                    /// Reuses the AssetState resolver but renders it with
                    /// RendererManager.ShowClosedAndActiveCheckbox and omits the true flag. The
                    /// same resolver thus drives two controls.
                    /// </summary>
                    [FilterItemName("Planning/WorkitemPlanning/TaskTestList/Closed")]
					internal static IFilterItem Closed(IFilterMeta filterMeta)
					{
                        return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/Closed",
                                               ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta),
                                               RendererManager.ShowClosedAndActiveCheckbox(filterMeta));
					}

					/// <summary>
					/// Same shape as Epic: the item's resolver is BackLog, and the asset-state
					/// resolver goes only into the lookup query.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/TaskTestList/BackLog")]
					internal static IFilterItem BackLog(IFilterMeta filterMeta) {
					    // The backlog resolver becomes the item's resolver.
					    var resolver = ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.BackLog(filterMeta);
					    // Second resolver used only to build the backlog lookup's query.
					    var assetState = ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.AssetState(filterMeta);
                        
						// Uses QueryManager.Backlog_ConditionallyIncludeClosedBasedOnAssetState
						// with a BacklogConfiguration, where the Epic item uses the Common_Epic
						// variant and an EpicConfiguration.
						return new DefaultItem("Planning/WorkitemPlanning/TaskTestList/BackLog",resolver,
                                                new LookupFilter(filterMeta, new LookupFilterConfiguration.BacklogConfiguration {
                                                                                    Query = QueryManager.Backlog_ConditionallyIncludeClosedBasedOnAssetState(assetState, filterMeta) 
                                                                                }));
					}
				}	

				/// <summary>
				/// ThemeStoryList items take their resolvers from ThemeStoryList.Filter and mostly
				/// their renderers from ThemeStoryList-specific RendererManager branches.
				/// </summary>
				internal static class ThemeStoryList {
					/// <summary>
					/// Timebox for the theme story list.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/Timebox")]
					internal static IFilterItem Timebox(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/Timebox",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Timebox(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.ThemeStoryList.Timebox(filterMeta));
					}

					/// <summary>
					/// Team with list-specific resolver and renderer.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/Team")]
					internal static IFilterItem Team(IFilterMeta filterMeta) {					
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/Team",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Team(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.ThemeStoryList.Team(filterMeta));
					}
					
					/// <summary>
					/// Theme with list-specific resolver and renderer, not the shared ThemeDropdown
					/// used on the dependency board.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/Theme",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Theme(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.ThemeStoryList.Theme(filterMeta));
					}
					
					/// <summary>
					/// Status with list-specific resolver and renderer.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/Status",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Status(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.ThemeStoryList.Status(filterMeta));
					}

					/// <summary>
					/// AssetType with list-specific resolver and renderer.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/AssetType",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.AssetType(filterMeta),
                                               RendererManager.Planning.WorkitemPlanning.ThemeStoryList.AssetType(filterMeta));
					} 

					/// <summary>
					/// Closed here has its own Filter.Closed resolver, unlike TaskTestList.Closed,
					/// and it is rendered by ShowClosedItems.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/Closed")]
					internal static IFilterItem Closed(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/Closed",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Closed(filterMeta),
                                               RendererManager.ShowClosedItems(filterMeta)
						);
					}

					/// <summary>
					/// Shared EffectiveAssetState renderer paired with the ThemeStoryList resolver.
					/// </summary>
					[FilterItemName("Planning/WorkitemPlanning/ThemeStoryList/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/WorkitemPlanning/ThemeStoryList/EffectiveAssetState",
                                               ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.EffectiveAssetState(filterMeta),
                                               RendererManager.EffectiveAssetState(filterMeta));
					}
				}

                /// <summary>
                /// Nests a Filter class, so the full member path
                /// FilterItemManager.Planning.WorkitemPlanning.ThemeTreeList.Filter.Inactive lines
                /// up with the ResolverManager path, which the other lists do not do.
                /// </summary>
                internal static class ThemeTreeList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Inactive for the theme tree, with a tree-specific renderer rather than
                        /// the shared ShowClosedItems.
                        /// </summary>
                        [FilterItemName("Planning/WorkitemPlanning/ThemeTreeList/Filter/Inactive")]
                        internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                                return new DefaultItem("Planning/WorkitemPlanning/ThemeTreeList/Filter/Inactive",
                                                       ResolverManager.Planning.WorkitemPlanning.ThemeTreeList.Filter.Inactive(filterMeta),
                                                       RendererManager.Planning.WorkitemPlanning.ThemeTreeList.Inactive(filterMeta));
                        }
                    }
                }
			}
		
			internal static partial class DependencyBoard {
				/// <summary>
				/// Sits under Planning next to WorkitemPlanning, yet its keys and its resolver and
				/// renderer paths all use the Planning/ProductPlanning branch.
				/// </summary>
				internal static class BackLog {
					/// <summary>
					/// AssetType for the dependency board backlog, with both halves from
					/// ProductPlanning.DependencyBoard.BackLog.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/AssetType",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.AssetType(filterMeta),
            	                               RendererManager.Planning.ProductPlanning.DependencyBoard.BackLog.AssetType(filterMeta));
					}

					/// <summary>
					/// Owner lookup with the same OwnerConfiguration and OidCollection coercion as
					/// the work-item lists.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Owner(filterMeta),
            	                               new MemberLookupFilter(filterMeta,
            	                                                      new LookupFilterConfiguration.OwnerConfiguration {
																				CoerceAction = Helper.CoerceType.OidCollection
																			}));
					}
					
					/// <summary>
					/// Priority, with its resolver from BackLog.Filter, unlike
					/// TaskTestList.Priority which uses a More branch.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Priority")]
					internal static IFilterItem Priority(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Priority",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Priority(filterMeta),
            	                               RendererManager.Planning.ProductPlanning.DependencyBoard.BackLog.Priority(filterMeta));
					}
					
					/// <summary>
					/// Uses the shared RendererManager.ThemeDropdown instead of a board-specific
					/// renderer.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Theme(filterMeta),
            	                               RendererManager.ThemeDropdown(filterMeta));
					}
					
					/// <summary>
					/// Epic lookup whose query depends on the IncludeClosed resolver, not on an
					/// asset-state resolver as in TaskTestList.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic")]
					internal static IFilterItem Epic(IFilterMeta filterMeta) {
					    // Despite its name this local holds the IncludeClosed resolver and not the
					    // item's resolver. It only feeds
					    // QueryManager.Common_Epic_ConditionallyExcludeClosed.
					    var resolver = ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.IncludeClosed(filterMeta);
						// The item's actual resolver is BackLog.Filter.Epic, fetched inline here.
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Epic(filterMeta),
            	                               new LookupFilter(filterMeta,
            	                                                new LookupFilterConfiguration.EpicConfiguration {
																	Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(resolver, filterMeta)																	}));
					}

					/// <summary>
					/// Shared EffectiveAssetState renderer with the backlog's own resolver.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
					    return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/EffectiveAssetState",
                                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.EffectiveAssetState(filterMeta),
                                               RendererManager.EffectiveAssetState(filterMeta));
					}
					
					/// <summary>
					/// Status with both halves from the DependencyBoard.BackLog branches.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Status",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.BackLog.Filter.Status(filterMeta),
            	                               RendererManager.Planning.ProductPlanning.DependencyBoard.BackLog.Status(filterMeta));
					}
				}
			
				internal static partial class Epic {
					/// <summary>
					/// StrategicTheme builds a LookupFilter from a default
					/// StrategicThemeConfiguration with no Query set, unlike the epic lookups,
					/// which always set one.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme")]
					internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
						// Resolver from DependencyBoard.Epic.Filter, paired with the inline
						// lookup.
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta),
            	                               new LookupFilter(filterMeta,
            	                                                new LookupFilterConfiguration.StrategicThemeConfiguration()));
					}
					
					/// <summary>
					/// Named EpicFilter because C# does not allow a member to share the name of its
					/// enclosing class Epic. The key still ends in /Epic.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic")]
					internal static IFilterItem EpicFilter(IFilterMeta filterMeta) {
					    // As in the backlog Epic item, this local is the IncludeClosed resolver
					    // used only to build the lookup query.
					    var resolver = ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
						// The item's own resolver is Epic.Filter.Epic, fetched inline.
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic",
            	                               ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Epic(filterMeta),
            	                               new LookupFilter(filterMeta,
            	                                                new LookupFilterConfiguration.EpicConfiguration {
																	Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(resolver, filterMeta) }));
					}
					
					/// <summary>
					/// Builds the same query as EpicFilter but uses an EpicRootConfiguration, and
					/// its item resolver is Epic.Filter.EpicRoot.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot")]
					internal static IFilterItem EpicRootFilter(IFilterMeta filterMeta) {
					    // IncludeClosed is fetched again here rather than shared with EpicFilter,
					    // because each factory call builds its own query.
					    var resolver = ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.IncludeClosed(filterMeta);
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot",
                                               ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.EpicRoot(filterMeta),
                                               new LookupFilter(filterMeta,
                                                                new LookupFilterConfiguration.EpicRootConfiguration {
                                                                      Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(resolver, filterMeta) }));
					}
					
					/// <summary>
					/// Category with both resolver and renderer from the DependencyBoard.Epic
					/// branches.
					/// </summary>
					[FilterItemName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Category")]
					internal static IFilterItem Category(IFilterMeta filterMeta) {					
						return new DefaultItem("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Category",
                                               ResolverManager.Planning.ProductPlanning.DependencyBoard.Epic.Filter.Category(filterMeta),
                                               RendererManager.Planning.ProductPlanning.DependencyBoard.Epic.Category(filterMeta));
					}
				}
			}
		}
	}
}
