/*
 * Builds the filter controls for the planning, tracking, product-planning and release-planning
 * screens. Each static method takes the screen's IFilterMeta and fills a renderer Configuration
 * with a label key, postback and list flags, and for drop-downs a QueryManager query built from
 * that same filterMeta. It then returns a new DropDown, AssetType, Checkbox or
 * ListRelationDropDown holding both. Nested static classes group the methods by screen and list,
 * so a caller reaches a filter by a path such as Planning.ReleasePlanning.TeamAssignmentList.Team.
 * No state is shared and each call creates a fresh configuration and renderer, so the order of
 * calls does not matter.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;

namespace ElviRa.Web.Util.Filters {
    internal static partial class RendererManager {
        // Planning
        internal static partial class Planning {

            internal static partial class IterationPlanning {

                /// <summary>
                /// Filters for the task and test list during iteration planning.
                /// IterationTracking.TaskTestList holds the same four factories with the same
                /// flags, and only its Theme query differs, so an edit here is not picked up there
                /// and must be repeated by hand.
                /// </summary>
                internal static class TaskTestList {
                    /// <summary>
                    /// Parent drop-down for the list. ShowAll and ShowNone are both true, and the
                    /// options come from a query specific to this list, which is built from the
                    /// same filterMeta later handed to the renderer.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        // The query is evaluated into the configuration when this method runs, so
                        // each call builds its option source anew rather than reusing an earlier
                        // one.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_TaskTestList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        // The renderer gets both the filter metadata and the configuration.
                        // Nothing else holds the configuration, so each call yields an independent
                        // control.
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Status drop-down built on the shared team-context story status query instead
                    /// of a query specific to this list. In this class it is the only factory that
                    /// sets NonResetting.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // Apart from the query and label, only NonResetting sets this
                        // configuration apart from the Theme one above.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Work-item type picker. AssetTypes is a comma-separated string of asset type
                    /// names, three entries here, and the AssetType renderer receives it as is.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // ShowNone is false here, while both drop-downs in this class set it true.
                        // ShowAll stays true.
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Second type picker with the same flags as AssetType. It differs only in its
                    /// label key and in a two-entry AssetTypes string.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test"
                        };
                        // Each call returns a separate AssetType instance, so this picker and the
                        // one above never share selection state through this code.
                        return new AssetType(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Filters for the capacity list in iteration planning.
                /// </summary>
                internal static class CapacityList {
                    internal static class Filter {
                        /// <summary>
                        /// Checkbox filter. Only Label and AutoPostBack are set, and every other
                        /// BaseRenderer setting keeps its default.
                        /// </summary>
                        internal static IFilterRenderer ShowAll(IFilterMeta filterMeta) {
                            // The base configuration type is enough here because a checkbox takes
                            // no query, coercion or list flags.
                            var configuration = new BaseRenderer.Configuration {
                                Label = "Checkbox'Show All Contributing Members",
                                AutoPostBack = true
                            };
                            return new Checkbox(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Member-label drop-down. Its query is built without filterMeta, unlike
                        /// most queries in this class tree, so the option source takes nothing from
                        /// the screen's filter metadata.
                        /// </summary>
                        internal static IFilterRenderer MemberLabelDropdown(IFilterMeta filterMeta) {
                            // ShowNone is false, so only the ShowAll entry flag is on, together
                            // with the queried labels.
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "CapacityPlan'Dropdown'MemberLabels",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                Query = QueryManager.MemberLabel(),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, configuration);
                        }
                    }
                }
            }

            /// <summary>
            /// Filters for the iteration-tracking screen, grouped by member list, no-member list
            /// and task/test list.
            /// </summary>
            internal static class IterationTracking {

                internal static class MemberList {
                    /// <summary>
                    /// Member-group drop-down. Like CapacityList's member-label filter, its query
                    /// takes no filterMeta, and ShowNone is false.
                    /// </summary>
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        // CoerceAction is OidCollection, matching the other queried drop-downs in
                        // this class tree.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'MemberLabels'Member",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.Planning_IterationTracking_MemberList_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Parent drop-down for the member list. The flags match every other Theme
                    /// factory here, and only the list-specific query differs.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationTracking_MemberList_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        // A change to the flags above must be repeated in each Theme factory,
                        // because each one builds its own configuration.
                        return new DropDown(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Holds a single Theme filter for the list of work without a member.
                /// </summary>
                internal static class NoMemberList {
                    /// <summary>
                    /// The flags match MemberList.Theme, but the query is the one for the no-member
                    /// list, so the two drop-downs can offer different options.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationTracking_NoMemberList_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Tracking counterpart of IterationPlanning.TaskTestList. Status, AssetType and
                /// TaskTestAssetType are the same, and only the Theme query is specific to
                /// tracking.
                /// </summary>
                internal static class TaskTestList {
                    /// <summary>
                    /// Parent drop-down whose option source is the tracking task/test theme query
                    /// built from filterMeta.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationTracking_TaskTestList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Status drop-down that uses the same shared team-context status query as the
                    /// planning version. It is NonResetting.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Work-item type picker with the same three-entry literal list used by the
                    /// planning task/test list.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Task and test type picker with a two-entry literal list. Its flags match
                    /// AssetType above.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test"
                        };
                        return new AssetType(filterMeta, configuration);
                    }
                }
            }

            /// <summary>
            /// Filters for product planning: goal list, work-item tree, regression tests and the
            /// dependency board.
            /// </summary>
            internal static class ProductPlanning {

                /// <summary>
                /// Goal list filters. Both of them are NonResetting and use goal-specific queries.
                /// </summary>
                internal static class GoalList {
                    /// <summary>
                    /// Priority drop-down for goals. ShowAll and ShowNone are on, and chosen values
                    /// are coerced as an Oid collection.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        // NonResetting is set here as in Category below, so the two goal filters
                        // carry the same flags.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Priority'Goal",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ProductPlanning_GoalList_Filter_Priority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Category drop-down for goals. It has the same flags as Priority and differs
                    /// only in its label key and query.
                    /// </summary>
                    internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Category'Goal",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ProductPlanning_GoalList_Filter_Category(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Filters for the work-item tree.
                /// </summary>
                internal static class WorkitemTreeList {
                    /// <summary>
                    /// Timebox drop-down. Unlike the goal filters it does not set NonResetting, so
                    /// that property keeps the configuration's default.
                    /// </summary>
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Type picker whose literal list has a fourth entry, Theme. It is the only
                    /// literal AssetTypes string in this class tree with four names.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // Keep the names in the comma-separated string in step with what the
                        // AssetType renderer expects. Here that is Story, Defect, TestSet and
                        // Theme.
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet,Theme"
                        };
                        return new AssetType(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Regression-test list filters, nested one level deeper under Filter.
                /// </summary>
                internal static class RegressionTestList {
                    internal static class Filter {
                        /// <summary>
                        /// Team drop-down. It is the only one of the three regression-test filters
                        /// that does not set NonResetting.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                            // Its query, like the other two, is specific to this list and is built
                            // from filterMeta.
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Team'RegressionTest",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_ProductPlanning_RegressionTestList_Filter_Team(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Category drop-down, NonResetting, with a regression-test-specific
                        /// category query.
                        /// </summary>
                        internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Category'RegressionTest",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_ProductPlanning_RegressionTestList_Filter_Category(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Status drop-down. Its flags match Category, and only the label key and
                        /// query change.
                        /// </summary>
                        internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Status'RegressionTest",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_ProductPlanning_RegressionTestList_Filter_Status(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }
                    }
                }

                /// <summary>
                /// Dependency-board filters, split into the backlog side and the epic side.
                /// </summary>
                internal static class DependencyBoard {
                    internal static class BackLog {
                        /// <summary>
                        /// Backlog type picker with the usual three-entry literal list and ShowNone
                        /// false.
                        /// </summary>
                        internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                            var configuration = new AssetType.Configuration {
                                Label = "Label'Workitem Filter",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                AssetTypes = "Story,Defect,TestSet"
                            };
                            return new AssetType(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Priority drop-down built on the common work-item priority query rather
                        /// than a board-specific one. It is NonResetting.
                        /// </summary>
                        internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Priority'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Status drop-down built on the common story status query, not the
                        /// team-context variant used by the task/test lists. It is NonResetting.
                        /// </summary>
                        internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                            // Its label key reads Status'Workitem, while the team-context status
                            // filters above read Status'PrimaryWorkitem, so the two kinds of
                            // status filter can show different labels.
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Status'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_StoryStatus(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }
                    }

                    /// <summary>
                    /// Filters for the epic side of the dependency board.
                    /// </summary>
                    internal static class Epic {
                        /// <summary>
                        /// This factory is public while its neighbours are internal. Because it is
                        /// nested in internal classes, C# still limits its reach to the assembly.
                        /// </summary>
                        public static IFilterRenderer Category(IFilterMeta filterMeta) {
                            // Epic category drop-down, NonResetting.
                            // WorkitemPlanning.EpicBoard.Category builds the same configuration.
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Category'PrimaryWorkitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Epic status drop-down built on the common epic status query,
                        /// NonResetting.
                        /// </summary>
                        internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                            var configuration = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_EpicStatus(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, configuration);
                        }

                        /// <summary>
                        /// Target-team drop-down built on the general team query. It sets ShowEmpty
                        /// and does not set NonResetting.
                        /// </summary>
                        internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                            // The label is put in a local first, but it ends up exactly like the
                            // inline labels used elsewhere.
                            string label = "AttributeDefinition'Team'Epic";
                            // ShowEmpty is set together with ShowAll and ShowNone, so all three
                            // entry flags are on for this filter.
                            var configuration = new AbstractDropDown.Configuration {
                                Label = label,
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                ShowEmpty = true,
                                Query = QueryManager.Team(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, configuration);
                        }
                    }
                }
            }

            /// <summary>
            /// Filters for release planning: the scheduling list, the team-assignment list and the
            /// team-assignment page.
            /// </summary>
            internal static class ReleasePlanning {

                internal static class ReleaseSchedulingList {
                    /// <summary>
                    /// Timebox drop-down for the scheduling list, with a query specific to this
                    /// list. It is not NonResetting.
                    /// </summary>
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Team drop-down. It sets ShowEmpty in addition to ShowAll and ShowNone.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Parent drop-down with the same flags as the other Theme factories and a
                    /// scheduling-list query.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Status drop-down whose query gets filterMeta.WithContext with a hard-coded
                    /// path ending in Team, while the DropDown itself receives the original
                    /// filterMeta. The path is a plain string, so the compiler does not check it.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // The shared ScopeOrTeam status query is used here and in
                        // TeamAssignmentList.Status. The two calls differ only in the context path
                        // they pass.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext(
                                                "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team")),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Type picker whose AssetTypes comes from a resolver rather than a literal.
                    /// The resolver is built from filterMeta and its LoadValue result is read on
                    /// every call.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // Because the value is loaded when the configuration is built, the picker
                        // reflects whatever the resolver returns at that moment. A later change
                        // reaches it only through a new call.
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.DefaultAssetTypes(filterMeta).LoadValue()
                        };
                        return new AssetType(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Checkbox filter that sets only a label key and AutoPostBack, like
                    /// CapacityList's ShowAll checkbox.
                    /// </summary>
                    internal static IFilterRenderer HideEpics(IFilterMeta filterMeta) {
                        var configuration = new BaseRenderer.Configuration {
                            Label = "Checkbox'Hide Epics",
                            AutoPostBack = true
                        };
                        return new Checkbox(filterMeta, configuration);
                    }
                }

                /// <summary>
                /// Team-assignment list filters. Scope and Team turn off ShowAll, which every other
                /// drop-down in this class tree except NamedRoadmap keeps on.
                /// </summary>
                internal static class TeamAssignmentList {
                    /// <summary>
                    /// Scope drop-down with ShowAll and ShowNone both false, so neither extra entry
                    /// flag is on. It is the only factory here that sets HasQuickLookupAction, and
                    /// it sets it to false.
                    /// </summary>
                    internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                        // CoerceAction is still OidCollection, so selected scopes are coerced the
                        // same way as the other queried filters.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Scope'Story",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = false,
                            Query = QueryManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Scope(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            HasQuickLookupAction = false
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Team drop-down with ShowAll false but ShowNone and ShowEmpty true. Its query
                    /// is specific to team assignment.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Parent drop-down with the usual Theme flags and a team-assignment query.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Status drop-down that follows the same pattern as
                    /// ReleaseSchedulingList.Status. The query gets filterMeta.WithContext with
                    /// this list's Team path, and the renderer gets the plain filterMeta.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team")),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Type picker using the three-entry literal list.
                    /// ReleaseSchedulingList.AssetType resolves its list at run time instead.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        var configuration = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, configuration);
                    }
                }
                /// <summary>
                /// Holds the team-assignment page's own filter, separate from the team-assignment
                /// list.
                /// </summary>
                internal static class TeamAssignmentPage {
                    /// <summary>
                    /// The method is named Iteration, but its label key is the timebox one used by
                    /// the Timebox factories. Its query is specific to the page.
                    /// </summary>
                    internal static IFilterRenderer Iteration(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_ReleasePlanning_TeamAssignmentPage_Iteration(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
            }

            internal static partial class WorkitemPlanning {
                /// <summary>
                /// Epic-board filters.
                /// </summary>
                internal static class EpicBoard {
                    /// <summary>
                    /// Public like DependencyBoard.Epic.Category and configured identically: epic
                    /// category query, NonResetting, with ShowAll and ShowNone on.
                    /// </summary>
                    public static IFilterRenderer Category(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Category'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Team drop-down built on the epic-board team query, with ShowEmpty on and a
                    /// combined target-team-or-team label key.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        // The query and flags match TargetTeam below exactly, so the two
                        // drop-downs differ only in their label key.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "Filter'TargetTeamOrTeam",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.EpicBoard_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Target-team drop-down sharing the query and flags of Team above, with the
                    /// epic team attribute label key.
                    /// </summary>
                    internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Team'Epic",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.EpicBoard_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
                internal static partial class Roadmapping {
                    /// <summary>
                    /// Saved-view drop-down. It has ShowAll false and ShowNone true, and it is the
                    /// only factory here that sets NoneLabel, giving the none entry its own label
                    /// key.
                    /// </summary>
                    internal static IFilterRenderer NamedRoadmap(IFilterMeta filterMeta) {
                        // CoerceAction is not set, so the configuration default applies.
                        // NonResetting is written out as false, which the other factories leave
                        // implicit.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "Roadmapping'SavedView'Label",
                            ShowAll = false,
                            ShowNone = true,
                            AutoPostBack = true,
                            Query = QueryManager.Roadmap_NamedView_DropDown(filterMeta),
                            NonResetting = false,
                            NoneLabel = "Roadmapping'SavedView'Default'Settings"
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Roadmap category drop-down. It reuses the epic category query but sets
                    /// ShowEmpty and not NonResetting, the reverse of EpicBoard.Category.
                    /// </summary>
                    internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Category'Epic",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Colour-by selector built as a ListRelationDropDown on the Epic asset type in
                    /// single-value mode. Its configuration has no query or coercion.
                    /// </summary>
                    internal static IFilterRenderer ColorBy(IFilterMeta filterMeta) {
                        // OnAssetType and Mode are the settings specific to ListRelationDropDown.
                        // ShowAll and ShowNone are not set, so they keep their defaults.
                        var configuration = new ListRelationDropDown.Configuration() {
                            Label = "Roadmapping'Filter'ColorByAttributes",
                            AutoPostBack = true,
                            OnAssetType = "Epic",
                            Mode = ListRelationDropDown.Mode.SingleValue,
                        };
                        // The third constructor argument is passed as null.
                        return new ListRelationDropDown(filterMeta, configuration, null);
                    }


                    /// <summary>
                    /// Roadmap status drop-down built on the common epic status query,
                    /// NonResetting, with the epic status label key.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'Epic",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }

                    /// <summary>
                    /// Roadmap team drop-down. Its label key and flags match EpicBoard.Team, but it
                    /// uses the roadmap-specific team query.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        // ShowEmpty is on here as in the other team filters, and NonResetting is
                        // left at its default.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "Filter'TargetTeamOrTeam",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Roadmap_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
            }
        }
    }
}
