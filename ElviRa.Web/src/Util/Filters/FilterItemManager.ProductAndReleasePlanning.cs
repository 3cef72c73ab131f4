/*
 * Builds the filter items for the planning lists. Each static factory method takes the filter
 * metadata and returns an IFilterItem keyed by a slash-separated path. Most methods wrap two
 * things in a DefaultItem: a resolver from ResolverManager and a renderer from RendererManager,
 * both given the same filterMeta. Several lists share one renderer for their closed, inactive,
 * task/test or asset-state toggles. The owner and epic items build their lookup renderers inline.
 * HideEpics returns a NoOpItem instead when the Epic asset type is not visible. The classes hold
 * no fields, and each call builds new item objects.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util.Filters {
	internal static partial class FilterItemManager {

		internal static partial class Planning {
			internal static partial class IterationPlanning {

				internal static partial class SchedulingList {
					internal static partial class Filter {

						/// <summary>
						/// Each factory states its path twice: in the FilterItemName attribute and
						/// as the DefaultItem's first argument. Every method here uses the same
						/// string in both places, so renaming a filter means changing both.
						/// </summary>
						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Status")]
						internal static IFilterItem Status(IFilterMeta filterMeta) {
							// The resolver and the renderer both come from the SchedulingList
							// branch of their managers, so the same path picks the item's
							// filtering logic and its control.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/Status", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Status(filterMeta), RendererManager.Planning.IterationPlanning.SchedulingList.Status(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/AssetType")]
						internal static IFilterItem AssetType(IFilterMeta filterMeta) {
							// This asset-type item reads its resolver from SchedulingList.Filter.
							// The TaskTestAssetType item below uses the SubQuery branch instead,
							// so the two asset-type choices resolve through different resolvers.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/AssetType", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.AssetType(filterMeta), RendererManager.Planning.IterationPlanning.SchedulingList.AssetType(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							// The resolver is specific to this list, but the renderer is the
							// shared ShowClosedItems one. Every Inactive and Closed item in this
							// file uses that renderer except the goal lists, so they show the same
							// control while resolving per list.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/Inactive", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Inactive(filterMeta), RendererManager.ShowClosedItems(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/TaskTestAssetType")]
						internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
							// The resolver comes from SchedulingList.SubQuery.Filter, not
							// SchedulingList.Filter, and is paired with its own TaskTestAssetType
							// renderer. Swapping it for the plain AssetType resolver would tie
							// this control to the main list's asset-type resolution.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/TaskTestAssetType", ResolverManager.Planning.IterationPlanning.SchedulingList.SubQuery.Filter.AssetType(filterMeta), RendererManager.Planning.IterationPlanning.SchedulingList.TaskTestAssetType(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/ShowTasksAndTests")]
						internal static IFilterItem ShowTasksAndTests(IFilterMeta filterMeta) {
							// The resolver belongs to this list, but the renderer is the shared
							// RendererManager.ShowTasksAndTests. It takes only filterMeta, so it
							// carries nothing list-specific.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/ShowTasksAndTests", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.ShowTasksAndTests(filterMeta), RendererManager.ShowTasksAndTests(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/SchedulingList/Filter/EffectiveAssetState")]
						internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
							// The shared EffectiveAssetState renderer is also used by TaskTestList
							// and ReleaseSchedulingList. Only the resolver changes between those
							// lists.
							return new DefaultItem("Planning/IterationPlanning/SchedulingList/Filter/EffectiveAssetState", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
						}
					}
				}
				/// <summary>
				/// Neither ContentList nor its Filter class is declared partial, so all of their
				/// members are the three items that follow.
				/// </summary>
				internal static class ContentList {
					internal static class Filter {

						[FilterItemName("Planning/IterationPlanning/ContentList/Filter/Timebox")]
						internal static IFilterItem Timebox(IFilterMeta filterMeta) {
							// The timebox resolver and renderer both come from the ContentList
							// branch of their managers.
							return new DefaultItem("Planning/IterationPlanning/ContentList/Filter/Timebox", ResolverManager.Planning.IterationPlanning.ContentList.Filter.Timebox(filterMeta), RendererManager.Planning.IterationPlanning.ContentList.Timebox(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/ContentList/Filter/Team")]
						internal static IFilterItem Team(IFilterMeta filterMeta) {
							// The team filter for the content list; its resolver and renderer come
							// from matching ContentList paths.
							return new DefaultItem("Planning/IterationPlanning/ContentList/Filter/Team", ResolverManager.Planning.IterationPlanning.ContentList.Filter.Team(filterMeta), RendererManager.Planning.IterationPlanning.ContentList.Team(filterMeta));
						}

						[FilterItemName("Planning/IterationPlanning/ContentList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							// The content list's Inactive item follows the same pattern as
							// SchedulingList: a list-specific resolver plus the shared
							// ShowClosedItems renderer.
							return new DefaultItem("Planning/IterationPlanning/ContentList/Filter/Inactive", ResolverManager.Planning.IterationPlanning.ContentList.Filter.Inactive(filterMeta), RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}

			}
			/// <summary>
			/// The tracking lists declare their factories directly under the list class, with no
			/// nested Filter class. Their resolvers are still read from a Filter or SubQuery.Filter
			/// level of ResolverManager. Most of their paths have no "/Filter/" segment.
			/// </summary>
			internal static class IterationTracking {

				internal static class MemberList {
					[FilterItemName("Planning/IterationTracking/MemberList/MemberGroup")]
					internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
						// The resolver is taken from MemberList.Filter even though this method
						// sits directly in MemberList; the renderer comes from the MemberList
						// branch without a Filter level.
						return new DefaultItem("Planning/IterationTracking/MemberList/MemberGroup", ResolverManager.Planning.IterationTracking.MemberList.Filter.MemberGroup(filterMeta), RendererManager.Planning.IterationTracking.MemberList.MemberGroup(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/MemberList/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						// MemberList's theme item resolves through MemberList.SubQuery.Filter.
						// NoMemberList.Theme below uses NoMemberList.Filter, so the same path
						// segment "Theme" maps to different resolver levels in the two lists.
						return new DefaultItem("Planning/IterationTracking/MemberList/Theme", ResolverManager.Planning.IterationTracking.MemberList.SubQuery.Filter.Theme(filterMeta), RendererManager.Planning.IterationTracking.MemberList.Theme(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/MemberList/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						// The owner item here uses the shared ShowCurrentOwners renderer. The
						// other Owner items in this file build a MemberLookupFilter instead.
						return new DefaultItem("Planning/IterationTracking/MemberList/Owner", ResolverManager.Planning.IterationTracking.MemberList.Filter.Owner(filterMeta), RendererManager.ShowCurrentOwners(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/MemberList/Closed")]
					internal static IFilterItem Closed(IFilterMeta filterMeta) {
						// Closed resolves through the SubQuery branch, like Theme above, and
						// renders with the shared ShowClosedItems control.
						return new DefaultItem("Planning/IterationTracking/MemberList/Closed", ResolverManager.Planning.IterationTracking.MemberList.SubQuery.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
					}
				}

				internal static class NoMemberList {
					[FilterItemName("Planning/IterationTracking/NoMemberList/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						// The NoMemberList theme item takes both its resolver and its renderer
						// from the NoMemberList branch.
						return new DefaultItem("Planning/IterationTracking/NoMemberList/Theme", ResolverManager.Planning.IterationTracking.NoMemberList.Filter.Theme(filterMeta), RendererManager.Planning.IterationTracking.NoMemberList.Theme(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/NoMemberList/Closed")]
					internal static IFilterItem Closed(IFilterMeta filterMeta) {
						// This Closed item resolves through NoMemberList.Filter, not a SubQuery
						// branch, and shares the ShowClosedItems renderer.
						return new DefaultItem("Planning/IterationTracking/NoMemberList/Closed", ResolverManager.Planning.IterationTracking.NoMemberList.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
					}
				}

				/// <summary>
				/// TaskTestList has the most items of the tracking lists. Its Epic item is the only
				/// one whose path includes "/Filter/", and its Owner item is the only one that
				/// builds a member lookup.
				/// </summary>
				internal static class TaskTestList {
					[FilterItemName("Planning/IterationTracking/TaskTestList/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/IterationTracking/TaskTestList/Theme", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Theme(filterMeta), RendererManager.Planning.IterationTracking.TaskTestList.Theme(filterMeta));
					}
					/// <summary>
					/// Epic is the only factory here with more than one statement. It needs a
					/// second resolver to configure the lookup's query before the item can be
					/// built.
					/// </summary>
					[FilterItemName("Planning/IterationTracking/TaskTestList/Filter/Epic")]
					internal static IFilterItem Epic(IFilterMeta filterMeta) {
						// This resolver decides the epic selection itself and becomes the returned
						// item's resolver.
						var epicResolver = ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Epic(filterMeta);
						// The Closed resolver comes from the same ResolverManager call that the
						// Closed item below makes. Here it is used only to build the lookup query
						// and is not part of the returned item.
						var epicClosedResolver = ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Closed(filterMeta);
						// The renderer is a LookupFilter whose EpicConfiguration gets a Query
						// built from the Closed resolver and filterMeta, so the epics offered are
						// built from that resolver. ReleaseSchedulingList.Epic uses the same
						// configuration type without setting a Query.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/Filter/Epic", epicResolver,
									 new ElviRa.Web.Filters.Renderers.LookupFilter(filterMeta,
																new Renderers.LookupFilterConfiguration.EpicConfiguration()
														{
															Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(epicClosedResolver,
																												 filterMeta)
														}));
					}

					[FilterItemName("Planning/IterationTracking/TaskTestList/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						// The owner control is a MemberLookupFilter whose OwnerConfiguration sets
						// CoerceAction to Helper.CoerceType.OidCollection. RegressionTestList and
						// ReleaseSchedulingList build this same renderer inline for their Owner
						// items.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/Owner", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Owner(filterMeta), new ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() { CoerceAction = Helper.CoerceType.OidCollection }));
					}

					[FilterItemName("Planning/IterationTracking/TaskTestList/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						// The status resolver and renderer both come from the TaskTestList branch.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/Status", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Status(filterMeta), RendererManager.Planning.IterationTracking.TaskTestList.Status(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/TaskTestList/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						// This AssetType item reads TaskTestList.Filter. TaskTestAssetType below
						// reads TaskTestList.SubQuery.Filter and has a different renderer.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/AssetType", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.AssetType(filterMeta), RendererManager.Planning.IterationTracking.TaskTestList.AssetType(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/TaskTestList/Closed")]
					internal static IFilterItem Closed(IFilterMeta filterMeta) {
						// Closed pairs TaskTestList.Filter.Closed with the shared ShowClosedItems
						// renderer. The Epic item above builds its query from the same resolver
						// call.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/Closed", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
					}
					[FilterItemName("Planning/IterationTracking/TaskTestList/TaskTestAssetType")]
					internal static IFilterItem TaskTestAssetType(IFilterMeta filterMeta) {
						// The resolver comes from the SubQuery branch, matching the pattern of
						// SchedulingList.TaskTestAssetType in IterationPlanning.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/TaskTestAssetType", ResolverManager.Planning.IterationTracking.TaskTestList.SubQuery.Filter.AssetType(filterMeta), RendererManager.Planning.IterationTracking.TaskTestList.TaskTestAssetType(filterMeta));
					}

					[FilterItemName("Planning/IterationTracking/TaskTestList/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
						// This reuses the shared EffectiveAssetState renderer; only the resolver
						// is list-specific.
						return new DefaultItem("Planning/IterationTracking/TaskTestList/EffectiveAssetState", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
					}
				}
			}

			/// <summary>
			/// ProductPlanning groups the strategic-theme, goal, regression-test and workitem-tree
			/// lists. Most of them nest a Filter class to mirror the resolver paths.
			/// </summary>
			internal static class ProductPlanning {
				internal static class StrategicThemes {
					[FilterItemName("Planning/ProductPlanning/StrategicThemes/ShowClosed")]
					internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
						// StrategicThemes has no Filter level: both the class and its resolver sit
						// directly under ProductPlanning.StrategicThemes.
						return new DefaultItem("Planning/ProductPlanning/StrategicThemes/ShowClosed", ResolverManager.Planning.ProductPlanning.StrategicThemes.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
					}
				}
				/// <summary>
				/// The two goal lists use ShowClosedGoals and ShowAllGoals renderers in place of
				/// ShowClosedItems. Each list has its own resolvers for those toggles.
				/// </summary>
				internal static class GoalAssignmentGoalList
				{
					internal static class Filter
					{
						[FilterItemName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta)
						{
							// The Inactive path is rendered with ShowClosedGoals here, while most
							// lists render Inactive with ShowClosedItems.
							return new DefaultItem("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/Inactive", ResolverManager.Planning.ProductPlanning.GoalAssignmentGoalList.Filter.Inactive(filterMeta), RendererManager.ShowClosedGoals(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/ShowAll")]
						internal static IFilterItem ShowAll(IFilterMeta filterMeta)
						{
							// ShowAll pairs this list's resolver with the shared ShowAllGoals
							// renderer, which GoalList.ShowAll also uses.
							return new DefaultItem("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/ShowAll", ResolverManager.Planning.ProductPlanning.GoalAssignmentGoalList.Filter.ShowAll(filterMeta), RendererManager.ShowAllGoals(filterMeta));
						}


					}
				}
				/// <summary>
				/// GoalList repeats the Inactive and ShowAll items of GoalAssignmentGoalList with
				/// its own resolvers and adds Priority and Category.
				/// </summary>
				internal static class GoalList {
					internal static class Filter {
						

						[FilterItemName("Planning/ProductPlanning/GoalList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							// This uses the same shared ShowClosedGoals renderer as the assignment
							// list; the resolver comes from GoalList.Filter.
							return new DefaultItem("Planning/ProductPlanning/GoalList/Filter/Inactive", ResolverManager.Planning.ProductPlanning.GoalList.Filter.Inactive(filterMeta), RendererManager.ShowClosedGoals(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/GoalList/Filter/Priority")]
						internal static IFilterItem Priority(IFilterMeta filterMeta) {
							// The priority resolver and renderer both come from the GoalList
							// branch of their managers.
							return new DefaultItem("Planning/ProductPlanning/GoalList/Filter/Priority", ResolverManager.Planning.ProductPlanning.GoalList.Filter.Priority(filterMeta), RendererManager.Planning.ProductPlanning.GoalList.Priority(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/GoalList/Filter/Category")]
						internal static IFilterItem Category(IFilterMeta filterMeta) {
							// The category filter follows the same branch-matched pattern as
							// Priority.
							return new DefaultItem("Planning/ProductPlanning/GoalList/Filter/Category", ResolverManager.Planning.ProductPlanning.GoalList.Filter.Category(filterMeta), RendererManager.Planning.ProductPlanning.GoalList.Category(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/GoalList/Filter/ShowAll")]
						internal static IFilterItem ShowAll(IFilterMeta filterMeta)
						{
							// This shares the ShowAllGoals renderer, with the resolver taken from
							// GoalList.Filter.
							return new DefaultItem("Planning/ProductPlanning/GoalList/Filter/ShowAll", ResolverManager.Planning.ProductPlanning.GoalList.Filter.ShowAll(filterMeta), RendererManager.ShowAllGoals(filterMeta));
						}
					}
				}

				/// <summary>
				/// The renderers in this list are read from
				/// RendererManager...RegressionTestList.Filter, a Filter level that most other
				/// renderer paths in this file lack.
				/// </summary>
				internal static class RegressionTestList {
					internal static class Filter {
						[FilterItemName("Planning/ProductPlanning/RegressionTestList/Filter/Team")]
						internal static IFilterItem Team(IFilterMeta filterMeta) {
							// Both the team resolver and the team renderer come from a
							// RegressionTestList.Filter path.
							return new DefaultItem("Planning/ProductPlanning/RegressionTestList/Filter/Team", ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Team(filterMeta), RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Team(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/RegressionTestList/Filter/Owner")]
						internal static IFilterItem Owner(IFilterMeta filterMeta) {
							// This builds the same inline owner member lookup, with CoerceAction
							// OidCollection, as TaskTestList.Owner.
							return new DefaultItem("Planning/ProductPlanning/RegressionTestList/Filter/Owner", ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Owner(filterMeta), new ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() { CoerceAction = Helper.CoerceType.OidCollection }));
						}

						[FilterItemName("Planning/ProductPlanning/RegressionTestList/Filter/Category")]
						internal static IFilterItem Category(IFilterMeta filterMeta) {
							// The category resolver and renderer both come from the
							// RegressionTestList.Filter paths.
							return new DefaultItem("Planning/ProductPlanning/RegressionTestList/Filter/Category", ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Category(filterMeta), RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Category(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/RegressionTestList/Filter/Status")]
						internal static IFilterItem Status(IFilterMeta filterMeta) {
							// The status resolver and renderer both come from the
							// RegressionTestList.Filter paths.
							return new DefaultItem("Planning/ProductPlanning/RegressionTestList/Filter/Status", ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Status(filterMeta), RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Status(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/RegressionTestList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							// Inactive combines this list's resolver with the shared
							// ShowClosedItems renderer.
							return new DefaultItem("Planning/ProductPlanning/RegressionTestList/Filter/Inactive", ResolverManager.Planning.ProductPlanning.RegressionTestList.Filter.Inactive(filterMeta), RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}

				/// <summary>
				/// WorkitemTreeList offers inactive, asset-type and timebox filters; only Inactive
				/// uses a shared renderer.
				/// </summary>
				internal static class WorkitemTreeList {
					internal static class Filter {
						[FilterItemName("Planning/ProductPlanning/WorkitemTreeList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ProductPlanning/WorkitemTreeList/Filter/Inactive", ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.Inactive(filterMeta), RendererManager.ShowClosedItems(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/WorkitemTreeList/Filter/AssetType")]
						internal static IFilterItem AssetType(IFilterMeta filterMeta) {
							// Both the asset-type resolver and renderer come from the
							// WorkitemTreeList branch.
							return new DefaultItem("Planning/ProductPlanning/WorkitemTreeList/Filter/AssetType", ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.AssetType(filterMeta), RendererManager.Planning.ProductPlanning.WorkitemTreeList.AssetType(filterMeta));
						}

						[FilterItemName("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox")]
						internal static IFilterItem Timebox(IFilterMeta filterMeta) {
							// The timebox resolver and renderer are matched by the
							// WorkitemTreeList path.
							return new DefaultItem("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox", ResolverManager.Planning.ProductPlanning.WorkitemTreeList.Filter.Timebox(filterMeta), RendererManager.Planning.ProductPlanning.WorkitemTreeList.Timebox(filterMeta));
						}
					}
				}

			}

			internal static partial class ReleasePlanning {
				/// <summary>
				/// TeamAssignmentPage has a single Iteration item. It is declared directly in the
				/// page class, while its resolver comes from a Filter level.
				/// </summary>
				internal static class TeamAssignmentPage {
					[FilterItemName("Planning/ReleasePlanning/TeamAssignmentPage/Iteration")]
					internal static IFilterItem Iteration(IFilterMeta filterMeta) {
						return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentPage/Iteration", ResolverManager.Planning.ReleasePlanning.TeamAssignmentPage.Filter.Iteration(filterMeta), RendererManager.Planning.ReleasePlanning.TeamAssignmentPage.Iteration(filterMeta));
					}
				}

				/// <summary>
				/// ReleaseSchedulingList has the largest Filter class in this file. It includes the
				/// only item that can return a NoOpItem.
				/// </summary>
				internal static class ReleaseSchedulingList {

					#region Filters
					internal static class Filter {
						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox")]
						internal static IFilterItem Timebox(IFilterMeta filterMeta) {
							// The timebox resolver and renderer both come from the
							// ReleaseSchedulingList branch.
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Timebox(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.Timebox(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team")]
						internal static IFilterItem Team(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Team(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.Team(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Theme(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.Theme(filterMeta));
						}
						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic")]
						internal static IFilterItem Epic(IFilterMeta filterMeta) {
							// This epic lookup uses a plain EpicConfiguration with no Query set,
							// unlike TaskTestList.Epic, which builds one from a Closed resolver.
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Epic(filterMeta), new ElviRa.Web.Filters.Renderers.LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration()));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner")]
						internal static IFilterItem Owner(IFilterMeta filterMeta) {
							// This is the same inline MemberLookupFilter with an OidCollection
							// CoerceAction as the other Owner items.
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Owner(filterMeta), new ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration() { CoerceAction = Helper.CoerceType.OidCollection }));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status")]
						internal static IFilterItem Status(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Status(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.Status(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType")]
						internal static IFilterItem AssetType(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.AssetType(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.AssetType(filterMeta));
						}

						/// <summary>
						/// Visibility is checked on every call, so the result follows the current
						/// visibility of the Epic asset type. The conditional operator evaluates
						/// only the chosen branch, so when Epic is not visible neither the resolver
						/// nor the renderer is created and a NoOpItem is returned.
						/// </summary>
						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics")]
						internal static IFilterItem HideEpics(IFilterMeta filterMeta) {
							return !Helper.ToAssetType("Epic").IsVisible() ? new NoOpItem() : new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.HideEpics(filterMeta), RendererManager.Planning.ReleasePlanning.ReleaseSchedulingList.HideEpics(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive")]
						internal static IFilterItem Inactive(IFilterMeta filterMeta) {
							// Inactive pairs this list's resolver with the shared ShowClosedItems
							// renderer.
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Inactive(filterMeta), RendererManager.ShowClosedItems(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState")]
						internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
							// This is the third use of the shared EffectiveAssetState renderer,
							// here paired with the release list's resolver.
							return new DefaultItem("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
						}
					}
					#endregion
				}

				internal static partial class TeamAssignmentList {

					#region Filters
					internal static partial class Filter {
						/// <summary>
						/// The team resolver and renderer both come from the TeamAssignmentList
						/// branch.
						/// </summary>
						[FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team")]
						internal static IFilterItem Team(IFilterMeta filterMeta) {
							return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team", ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Team(filterMeta), RendererManager.Planning.ReleasePlanning.TeamAssignmentList.Team(filterMeta));
						}

						[FilterItemName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							// The theme resolver and renderer both come from the
							// TeamAssignmentList branch.
							return new DefaultItem("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme", ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Theme(filterMeta), RendererManager.Planning.ReleasePlanning.TeamAssignmentList.Theme(filterMeta));
						}
					}
					#endregion
				}
			}
		}
	}

}
