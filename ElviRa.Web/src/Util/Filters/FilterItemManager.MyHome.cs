/*
 * Builds the filter items for the MyHome lists and the Planning views, one static method per
 * filter. Each method is tagged with a path-like name and returns a new DefaultItem that pairs
 * that same name with a resolver and a renderer, both built from the IFilterMeta it is given. Most
 * resolvers and renderers come from ResolverManager and RendererManager. A few methods build a
 * LookupFilter or MemberLookupFilter in place, with a configuration object. The methods keep no
 * state of their own and make a fresh item on every call; the one place where two items share an
 * input is the epic board, where the ShowClosed resolver also feeds the epic lookup queries.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class FilterItemManager
    {
        internal static partial class MyHome
        {
            internal static partial class Defects
            {
                /// <summary>
                /// In every method here, the string in the FilterItemName attribute and the first
                /// DefaultItem argument are the same literal. Renaming one without the other makes
                /// them disagree. C# evaluates arguments left to right, so the resolver is created
                /// before the renderer, and both get the same filterMeta.
                /// </summary>
                [FilterItemName("MyHome/Defects/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta)
                {
                    // The renderer is the shared ThemeDropdown, which the Stories, Tasks and Tests
                    // theme items also use; only the resolver is specific to Defects.
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Defects/Theme", ResolverManager.MyHome.Defects.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }

                /// <summary>
                /// Defects and Stories pair their status resolver with StoryStatusDropdown, while
                /// Tasks and Tests use SecondaryStoryStatusDropdown. A new status item has to pick
                /// one of the two.
                /// </summary>
                [FilterItemName("MyHome/Defects/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Defects/Status", ResolverManager.MyHome.Defects.Status(filterMeta), RendererManager.StoryStatusDropdown(filterMeta));
                }

                /// <summary>
                /// ShowClosedItems renders every Closed item in MyHome except Iterations and
                /// MessageReceipts, which use their own renderers.
                /// </summary>
                [FilterItemName("MyHome/Defects/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Defects/Closed", ResolverManager.MyHome.Defects.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            
            /// <summary>
            /// Issues has no theme or status items; it pairs a closed checkbox with a team filter.
            /// </summary>
            internal static class Issues
            {
                [FilterItemName("MyHome/Issues/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Issues/Closed", ResolverManager.MyHome.Issues.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
				
                /// <summary>
                /// The team resolver is specific to Issues, but the renderer is the shared
                /// TeamDropdown.
                /// </summary>
                [FilterItemName("MyHome/Issues/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Issues/Team", ResolverManager.MyHome.Issues.Team(filterMeta), RendererManager.TeamDropdown(filterMeta));
                }
            }
            
            internal static class Iterations
            {
                /// <summary>
                /// Iterations uses ShowClosedTimebox instead of ShowClosedItems, so its closed
                /// option is drawn by a different renderer method than the work-item lists.
                /// </summary>
                [FilterItemName("MyHome/Iterations/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Iterations/Closed", ResolverManager.MyHome.Iterations.Closed(filterMeta), RendererManager.ShowClosedTimebox(filterMeta));
                }
            }
            
            internal static class MessageReceipts
            {
                /// <summary>
                /// Here the resolver and the renderer both come from MyHome.MessageReceipts
                /// entries, so nothing in this item is shared with the other closed filters.
                /// </summary>
                [FilterItemName("MyHome/MessageReceipts/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/MessageReceipts/Closed", ResolverManager.MyHome.MessageReceipts.Closed(filterMeta), RendererManager.MyHome.MessageReceipts.Closed(filterMeta));
                }
            }
            
            internal static class Projects
            {
                /// <summary>
                /// The filter name ends in ShowClosed, not Closed as in the sibling groups. Any
                /// lookup by name must use this exact string.
                /// </summary>
                [FilterItemName("MyHome/Projects/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Projects/ShowClosed", ResolverManager.MyHome.Projects.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
				
                /// <summary>
                /// The renderer is taken from RendererManager.Common.Scope rather than a MyHome
                /// entry, so it is shared with whatever else uses that scope renderer.
                /// </summary>
                [FilterItemName("MyHome/Projects/PlanningLevel")]
                internal static IFilterItem PlanningLevel(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Projects/PlanningLevel", ResolverManager.MyHome.Projects.PlanningLevel(filterMeta), RendererManager.Common.Scope.PlanningLevel(filterMeta));
                }
            }
            
            internal static class Requests
            {
                /// <summary>
                /// Requests has only a closed filter, built the same way as the other closed items,
                /// with the shared ShowClosedItems renderer.
                /// </summary>
                [FilterItemName("MyHome/Requests/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Requests/Closed", ResolverManager.MyHome.Requests.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            
			/// <summary>
			/// Stories matches Defects item for item: theme, status and closed, with the same three
			/// renderers. Only the names and the resolvers differ.
			/// </summary>
			internal static class Stories
            {
                [FilterItemName("MyHome/Stories/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta)
				{
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Stories/Theme", ResolverManager.MyHome.Stories.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                
                [FilterItemName("MyHome/Stories/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Stories/Status", ResolverManager.MyHome.Stories.Status(filterMeta), RendererManager.StoryStatusDropdown(filterMeta));
                }
                
                [FilterItemName("MyHome/Stories/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Stories/Closed", ResolverManager.MyHome.Stories.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            
            /// <summary>
            /// The names in this group repeat the segment "Summary" ("MyHome/Summary/Summary/..."),
            /// although the class nesting has it once. Callers must use the doubled form.
            /// </summary>
            internal static class Summary
            {
                /// <summary>
                /// Owner filter for the summary: the resolver is MyHome.Summary.Owner.New.Member
                /// and the renderer is MyHome.Summary.Owner.Selector. Neither is shared with the
                /// other owner filters here.
                /// </summary>
                [FilterItemName("MyHome/Summary/Summary/OwnerDropDown")]
                internal static IFilterItem OwnerDropDown(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Summary/Summary/OwnerDropDown", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), RendererManager.MyHome.Summary.Owner.Selector(filterMeta));
                }
				
                /// <summary>
                /// The theme and status items below take their resolvers from Summary.Workitems.New
                /// and their renderers from Summary.Workitems. Only the closed checkbox falls back
                /// to a shared renderer.
                /// </summary>
                internal static class Workitems
                {
                    [FilterItemName("MyHome/Summary/Summary/Workitems/ThemeDropDown")]
                    internal static IFilterItem ThemeDropDown(IFilterMeta filterMeta)
                    {
						return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Summary/Summary/Workitems/ThemeDropDown", ResolverManager.MyHome.Summary.Workitems.New.Theme(filterMeta), RendererManager.MyHome.Summary.Workitems.Theme(filterMeta));
                    }
                    
                    [FilterItemName("MyHome/Summary/Summary/Workitems/StatusDropDown")]
                    internal static IFilterItem StatusDropDown(IFilterMeta filterMeta)
                    {
						return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Summary/Summary/Workitems/StatusDropDown", ResolverManager.MyHome.Summary.Workitems.New.Status(filterMeta), RendererManager.MyHome.Summary.Workitems.Status(filterMeta));
                    }
                    
                    /// <summary>
                    /// The resolver here is CheckClosed, not Closed as elsewhere, while the
                    /// renderer is the shared ShowClosedItems.
                    /// </summary>
                    [FilterItemName("MyHome/Summary/Summary/Workitems/ClosedCheckbox")]
                    internal static IFilterItem ClosedCheckbox(IFilterMeta filterMeta)
                    {
						return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Summary/Summary/Workitems/ClosedCheckbox", ResolverManager.MyHome.Summary.Workitems.New.CheckClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
            }
            
            /// <summary>
            /// Tasks builds the same three items as Defects, except that the status item uses
            /// SecondaryStoryStatusDropdown.
            /// </summary>
            internal static class Tasks
            {
                [FilterItemName("MyHome/Tasks/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta)
				{
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tasks/Theme", ResolverManager.MyHome.Tasks.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                
                /// <summary>
                /// SecondaryStoryStatusDropdown is used here and by Tests, so a change to it
                /// affects both lists.
                /// </summary>
                [FilterItemName("MyHome/Tasks/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tasks/Status", ResolverManager.MyHome.Tasks.Status(filterMeta), RendererManager.SecondaryStoryStatusDropdown(filterMeta));
                }
                
                [FilterItemName("MyHome/Tasks/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tasks/Closed", ResolverManager.MyHome.Tasks.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
			
            /// <summary>
            /// Tests matches Tasks renderer for renderer: ThemeDropdown,
            /// SecondaryStoryStatusDropdown and ShowClosedItems.
            /// </summary>
            internal static class Tests
            {
                [FilterItemName("MyHome/Tests/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tests/Theme", ResolverManager.MyHome.Tests.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }

                [FilterItemName("MyHome/Tests/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tests/Status", ResolverManager.MyHome.Tests.Status(filterMeta), RendererManager.SecondaryStoryStatusDropdown(filterMeta));
                }

                [FilterItemName("MyHome/Tests/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta)
                {
                    return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Tests/Closed", ResolverManager.MyHome.Tests.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            
            /// <summary>
            /// Themes holds two nested lists, each with only a closed filter. The list class name
            /// is part of each filter name, so the two items get distinct names even though both
            /// methods are called Closed.
            /// </summary>
            internal static class Themes
            {
                internal static class ThemesCustomerList
                {
                    [FilterItemName("MyHome/Themes/ThemesCustomerList/Closed")]
                    internal static IFilterItem Closed(IFilterMeta filterMeta)
                    {
                        return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Themes/ThemesCustomerList/Closed", ResolverManager.MyHome.Themes.ThemesCustomerList.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
                
                internal static class ThemesList
                {
                    /// <summary>
                    /// Built like the ThemesCustomerList item, with its own resolver under
                    /// ResolverManager.MyHome.Themes.ThemesList and the shared ShowClosedItems
                    /// renderer.
                    /// </summary>
                    [FilterItemName("MyHome/Themes/ThemesList/Closed")]
                    internal static IFilterItem Closed(IFilterMeta filterMeta)
                    {
                        return new global::ElviRa.Web.Filters.Items.DefaultItem("MyHome/Themes/ThemesList/Closed", ResolverManager.MyHome.Themes.ThemesList.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                    }
                }
            }
        }
        
		internal static partial class Planning
        {
            /// <summary>
            /// The burndown items take both their resolvers and their renderers from the
            /// Planning.IterationBurndown entries.
            /// </summary>
            internal static class IterationBurndown
            {
                [FilterItemName("Planning/IterationBurndown/Iteration")]
                internal static IFilterItem Iteration(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationBurndown/Iteration", ResolverManager.Planning.IterationBurndown.Iteration(filterMeta), RendererManager.Planning.IterationBurndown.Iteration(filterMeta));
                }
                
                /// <summary>
                /// The team filter for the burndown is separate from the other Planning team
                /// filters; its resolver and renderer both come from Planning.IterationBurndown.
                /// </summary>
                [FilterItemName("Planning/IterationBurndown/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationBurndown/Team", ResolverManager.Planning.IterationBurndown.Team(filterMeta), RendererManager.Planning.IterationBurndown.Team(filterMeta));
                }
            }
            
            /// <summary>
            /// Two naming schemes meet in this class. Epic and EpicRoot are named under
            /// "Planning/EpicBoard/", and the rest under
            /// "Planning/WorkitemPlanning/EpicBoard/Filter/". All of their resolvers come from
            /// ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.
            /// </summary>
            internal static class EpicBoard
            {
                [FilterItemName("Planning/EpicBoard/Epic")]
                internal static IFilterItem Epic(IFilterMeta filterMeta)
                {
					// The ShowClosed resolver is created first and handed to QueryManager to build
					// the query for the epic lookup. The ShowClosed item further down uses the
					// same resolver, so the lookup's query is tied to that filter.
					var cond = ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowClosed(filterMeta);
					// The Epic resolver supplies the item's value. The LookupFilter renderer gets
					// an EpicConfiguration whose Query is set in its object initializer from cond.
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/EpicBoard/Epic", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Epic(filterMeta), new global::ElviRa.Web.Filters.Renderers.LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicConfiguration { Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(cond, filterMeta) }));
                }

                [FilterItemName("Planning/EpicBoard/EpicRoot")]
                internal static IFilterItem EpicRoot(IFilterMeta filterMeta)
                {
					// Same steps as Epic: cond comes from the ShowClosed resolver and goes into
					// the same QueryManager call, so both lookups get their query from the same
					// helper and input.
					var cond = ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowClosed(filterMeta);
					// Differs from Epic only in the name, the EpicRoot resolver and the
					// EpicRootConfiguration type.
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/EpicBoard/EpicRoot", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EpicRoot(filterMeta), new global::ElviRa.Web.Filters.Renderers.LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.EpicRootConfiguration { Query = QueryManager.Common_Epic_ConditionallyExcludeClosed(cond, filterMeta) }));
                }

                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/Category")]
                internal static IFilterItem Category(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/Category", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Category(filterMeta), RendererManager.Planning.WorkitemPlanning.EpicBoard.Category(filterMeta));
                }
                
                /// <summary>
                /// Owner uses a MemberLookupFilter rather than a RendererManager entry.
                /// CoerceAction is set to CoerceType.OidCollection, the same setting as the
                /// IssueList owner filter; the StandupDashboard owner filters leave it unset.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/Owner")]
                internal static IFilterItem Owner(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/Owner", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Owner(filterMeta), new global::ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration { CoerceAction = ElviRa.Web.Helper.CoerceType.OidCollection }));
                }
                
                /// <summary>
                /// Team and TargetTeam are separate filters, each with its own resolver and its own
                /// renderer under RendererManager.Planning.WorkitemPlanning.EpicBoard.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/Team")]
                internal static IFilterItem Team(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/Team", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.Team(filterMeta), RendererManager.Planning.WorkitemPlanning.EpicBoard.Team(filterMeta));
                }
                
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/TargetTeam")]
                internal static IFilterItem TargetTeam(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/TargetTeam", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.TargetTeam(filterMeta), RendererManager.Planning.WorkitemPlanning.EpicBoard.TargetTeam(filterMeta));
                }
                
                /// <summary>
                /// EffectiveAssetState uses a shared top-level renderer,
                /// RendererManager.EffectiveAssetState, with an epic-board resolver.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/EffectiveAssetState")]
                internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/EffectiveAssetState", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.EffectiveAssetState(filterMeta), RendererManager.EffectiveAssetState(filterMeta));
                }
                
                /// <summary>
                /// The epic board uses EpicboardThresholdExceeded, and the story board below uses
                /// StoryboardThresholdExceeded. Each board has its own threshold renderer.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded")]
                internal static IFilterItem ThresholdExceeded(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ThresholdExceeded(filterMeta), RendererManager.EpicboardThresholdExceeded(filterMeta));
                }
                
                /// <summary>
                /// TrackedOnly pairs an epic-board resolver with the shared
                /// RendererManager.TrackedOnly renderer.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/TrackedOnly")]
                internal static IFilterItem TrackedOnly(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/TrackedOnly", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.TrackedOnly(filterMeta), RendererManager.TrackedOnly(filterMeta));
                }

                /// <summary>
                /// The method is named IncludeBlocked, but the filter name, resolver and renderer
                /// all use ShowBlocked. The item carries only the attribute string, not the method
                /// name.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowBlocked")]
                internal static IFilterItem IncludeBlocked(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/ShowBlocked", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowBlocked(filterMeta), RendererManager.ShowBlocked(filterMeta));
                }
				
                /// <summary>
                /// This resolver is also called inside Epic and EpicRoot to build their lookup
                /// queries, so changing it changes what those lookups offer as well.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowClosed")]
                internal static IFilterItem ShowClosed(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/ShowClosed", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.ShowClosed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }

                /// <summary>
                /// StrategicThemeConfiguration is created with no properties set. Unlike the epic
                /// lookups, it gets no Query from this code.
                /// </summary>
                [FilterItemName("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme")]
                internal static IFilterItem StrategicTheme(IFilterMeta filterMeta)
                {
					return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme", ResolverManager.Planning.WorkitemPlanning.EpicBoard.Filter.StrategicTheme(filterMeta), new global::ElviRa.Web.Filters.Renderers.LookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.StrategicThemeConfiguration()));
                }
            }
            
            internal static partial class IterationCommon
            {
                /// <summary>
                /// Iteration and team filters shared by the IterationCommon views, named under
                /// "Planning/IterationCommon/Filter/".
                /// </summary>
                internal static class Filter
                {
                    [FilterItemName("Planning/IterationCommon/Filter/Iteration")]
                    internal static IFilterItem Iteration(IFilterMeta filterMeta)
                    {
						// Both the resolver and the renderer come from the matching
						// Planning.IterationCommon.Filter entries.
						return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/Filter/Iteration", ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), RendererManager.Planning.IterationCommon.Filter.Iteration(filterMeta));
                    }
					
                    /// <summary>
                    /// The team resolver comes from Planning.TeamCommon.Filter, not
                    /// IterationCommon. The renderer stays under IterationCommon.Filter.
                    /// </summary>
                    [FilterItemName("Planning/IterationCommon/Filter/Team")]
                    internal static IFilterItem Team(IFilterMeta filterMeta)
                    {
						return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/Filter/Team", ResolverManager.Planning.TeamCommon.Filter.Team(filterMeta), RendererManager.Planning.IterationCommon.Filter.Team(filterMeta));
                    }
                }

                internal static class IssueList
                {
					/// <summary>
					/// The owner filter is configured like the epic board owner, with CoerceAction
					/// set to CoerceType.OidCollection.
					/// </summary>
					[FilterItemName("Planning/IterationCommon/IssueList/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta)
					{
						return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/IssueList/Owner", ResolverManager.Planning.IterationCommon.IssueList.Filter.Owner(filterMeta), new global::ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration { CoerceAction = ElviRa.Web.Helper.CoerceType.OidCollection }));
					}

					/// <summary>
					/// Inactive takes its resolver from the IssueList.Filter entries but its
					/// renderer from IterationCommon.IssueList, one level up.
					/// </summary>
					[FilterItemName("Planning/IterationCommon/IssueList/Inactive")]
					internal static IFilterItem Inactive(IFilterMeta filterMeta)
					{
						return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/IssueList/Inactive", ResolverManager.Planning.IterationCommon.IssueList.Filter.Inactive(filterMeta), RendererManager.Planning.IterationCommon.IssueList.Inactive(filterMeta));
					}
				}

                /// <summary>
                /// Each of the three load-trend filters below pairs its own resolver with a
                /// matching dropdown renderer: member group, a start taken from a timebox begin
                /// date, and an end taken from a timebox end date.
                /// </summary>
                internal static class MemberGroupLoadTrend
                {
                    internal static class Filter
                    {
                        [FilterItemName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/MemberGroup")]
                        internal static IFilterItem MemberGroup(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberGroupLoadTrend/Filter/MemberGroup", ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.MemberGroup(filterMeta), RendererManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.MemberGroupDropdown(filterMeta));
                        }
                        
                        /// <summary>
                        /// The start and end filters are separate items with separate resolvers.
                        /// This code does not tie the two dates to each other.
                        /// </summary>
                        [FilterItemName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate")]
                        internal static IFilterItem StartTimeboxBeginDate(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate", ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.StartTimeboxBeginDate(filterMeta), RendererManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.StartTimeboxBeginDateDropdown(filterMeta));
                        }
                        
                        [FilterItemName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate")]
                        internal static IFilterItem EndTimeboxEndDate(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate", ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.EndTimeboxEndDate(filterMeta), RendererManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.EndTimeboxEndDateDropdown(filterMeta));
                        }
                    }
                }
                
                /// <summary>
                /// Member load trend has the same start and end date filters as the member group
                /// version, with a member filter instead of a group filter and an extra team
                /// filter.
                /// </summary>
                internal static class MemberLoadTrend
                {
                    internal static class Filter
                    {
                        [FilterItemName("Planning/IterationCommon/MemberLoadTrend/Filter/Member")]
                        internal static IFilterItem Member(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberLoadTrend/Filter/Member", ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.Member(filterMeta), RendererManager.Planning.IterationCommon.MemberLoadTrend.Filter.MemberDropdown(filterMeta));
                        }
						
                        /// <summary>
                        /// Named and built like the member-group StartTimeboxBeginDate item. The
                        /// full name, which includes MemberLoadTrend, keeps the two apart.
                        /// </summary>
                        [FilterItemName("Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate")]
                        internal static IFilterItem StartTimeboxBeginDate(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate", ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.StartTimeboxBeginDate(filterMeta), RendererManager.Planning.IterationCommon.MemberLoadTrend.Filter.StartTimeboxBeginDateDropdown(filterMeta));
                        }
                        
                        [FilterItemName("Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate")]
                        internal static IFilterItem EndTimeboxEndDate(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate", ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.EndTimeboxEndDate(filterMeta), RendererManager.Planning.IterationCommon.MemberLoadTrend.Filter.EndTimeboxEndDateDropdown(filterMeta));
                        }
						
                        /// <summary>
                        /// The team resolver here is under MemberLoadTrend.Filter, unlike the
                        /// IterationCommon.Filter team item, which uses Planning.TeamCommon.
                        /// </summary>
                        [FilterItemName("Planning/IterationCommon/MemberLoadTrend/Filter/Team")]
                        internal static IFilterItem Team(IFilterMeta filterMeta)
                        {
							return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/MemberLoadTrend/Filter/Team", ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.Team(filterMeta), RendererManager.Planning.IterationCommon.MemberLoadTrend.Filter.TeamDropdown(filterMeta));
                        }
                    }
                }
				
                internal static partial class StandupDashboard
                {
                    internal static partial class StoryBoard
                    {
                        internal static partial class Filter
                        {
                            /// <summary>
                            /// The story board filters mix RendererManager entries with
                            /// MemberLookupFilter instances configured in place.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/AssetType")]
                            internal static IFilterItem AssetType(IFilterMeta filterMeta)
                            {
								// AssetType takes both its resolver and its renderer from the
								// StandupDashboard.StoryBoard.Filter entries.
								return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/AssetType", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.AssetType(filterMeta), RendererManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.AssetType(filterMeta));
                            }
                            
                            /// <summary>
                            /// HighlightOwner sets a label key, turns AutoPostBack off, and names a
                            /// visibility predicate and a script. These are plain strings, so the
                            /// compiler does not check them against whatever they refer to.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner")]
                            internal static IFilterItem HighlightOwner(IFilterMeta filterMeta)
                            {
                                // CoerceAction is not set here, unlike the epic board and issue
                                // list owner filters.
                                return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.HighlightOwner(filterMeta), new global::ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration
                                    {
                                        Label = "Dropdown'ShowOwner", 
                                        AutoPostBack = false, 
                                        VisiblePredicateName = "HighlightOwnerEnabled",
                                        ScriptName = "V1Next.Common.Filters.HighlightLookup"
                                    }));
                            }
                            
                            /// <summary>
                            /// Uses StoryboardThresholdExceeded, not the epic board's
                            /// EpicboardThresholdExceeded.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded")]
                            internal static IFilterItem ThresholdExceeded(IFilterMeta filterMeta)
                            {
								return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.ThresholdExceeded(filterMeta), RendererManager.StoryboardThresholdExceeded(filterMeta));
                            }

                            /// <summary>
                            /// ShowOwner sets ShouldNotRefreshBoardOnApplyFilter to true and gives
                            /// a callback expression as text. The names values, operation and
                            /// gadgetID inside it are not checked at compile time.
                            /// </summary>
                            [FilterItemName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner")]
                            internal static IFilterItem ShowOwner(IFilterMeta filterMeta)
                            {
                                // The OwnerConfiguration sets only the two callback-related
                                // properties and leaves CoerceAction, Label and AutoPostBack
                                // unset.
                                return new global::ElviRa.Web.Filters.Items.DefaultItem("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner", ResolverManager.Planning.IterationCommon.StandupDashboard.StoryBoard.Filter.ShowOwner(filterMeta), new global::ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta, new Renderers.LookupFilterConfiguration.OwnerConfiguration
                                    {
                                        ShouldNotRefreshBoardOnApplyFilter = true,
                                        CallbackFunctionOnApplyFilter = "V1Next.Gadgets.Storyboard.OwnerFilterHandler(values, operation, gadgetID)"
                                    }));
                            }
                        }
                    }
                }
            }
        }
    }
}
