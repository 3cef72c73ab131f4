/*
 * Builds the filter controls for team-room and planning-room screens. Each static factory takes
 * the caller's filter metadata and fills a configuration object with a label key, display flags
 * and, for drop-downs, an option query from QueryManager. It then returns a new DropDown,
 * AssetType or Checkbox renderer bound to that same metadata. The nested static classes group the
 * factories by screen, so a caller picks a renderer by path, such as
 * TeamRoom.TaskBoard.Filter.Status. No factory keeps state between calls, and only Epic.Team reads
 * anything beyond its argument: a user setting resolved through the service locator. Every
 * configuration sets AutoPostBack, and every one except NamedRoadmap sets ShowAll.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;

namespace ElviRa.Web.Util.Filters {
    internal static partial class RendererManager {
        internal static partial class TeamRoom {
            /// <summary>
            /// The two goal-list drop-downs have the same shape. They differ only in label key and
            /// in the QueryManager method that supplies their options. Both pass filterMeta to the
            /// query as well as to the renderer, and both set NonResetting, so a flag change here
            /// usually has to be made twice.
            /// </summary>
            internal static class GoalList {
                /// <summary>
                /// The QueryManager method runs when this factory runs, not when the drop-down
                /// renders, and its result is stored in the configuration. The renderer then gets
                /// the same filterMeta, so the query and the control are built from one metadata
                /// object.
                /// </summary>
                internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                    // Every drop-down in this file that sets a Query pairs it with
                    // CoerceType.OidCollection. NamedRoadmap is the one query-backed drop-down
                    // that leaves CoerceAction at the configuration's default, so copy this
                    // pattern when adding a similar OID-based filter.
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Priority'Goal",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.TeamRoom_GoalList_Filter_Priority(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    // A new DropDown is created on each call, so two callers never share a
                    // renderer instance or its configuration object.
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Priority with a different label key and query, and the same flags, including
                /// NonResetting.
                /// </summary>
                internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Category'Goal",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.TeamRoom_GoalList_Filter_Category(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    return new DropDown(filterMeta, config);
                }
            }

            /// <summary>
            /// The issue list exposes a single team filter whose options come from a query that
            /// receives filterMeta.
            /// </summary>
            internal static class IssueList {
                internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                    const string label = "Dropdown'Team";
                    // Unlike the goal-list filters, this configuration leaves NonResetting unset,
                    // so it takes whatever default AbstractDropDown.Configuration supplies. The
                    // label here is a plain Dropdown key, not an AttributeDefinition key like most
                    // filters in this file.
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = label,
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.TeamRoom_IssueList_Filter_Team(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, config);
                }
            }

            /// <summary>
            /// The retrospective list has one timebox filter, built the same way as the issue-list
            /// team filter.
            /// </summary>
            internal static class RetrospectivesList {
                internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                    const string label = "AttributeDefinition'Timebox'Retrospective";
                    // The options come from a retrospective-specific query that receives
                    // filterMeta. NonResetting is not set, matching the Team and Theme style of
                    // filters rather than Priority and Status.
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = label,
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.TeamRoom_RetrospectivesList_Filter_Timebox(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, config);
                }
            }
            
            /// <summary>
            /// Removing and adding members use matching filter pairs: a member-group drop-down and
            /// a project drop-down. Only the member-group query differs between the two screens.
            /// </summary>
            internal static class RemoveMember {
                internal static class Filter {
                    /// <summary>
                    /// TeamRoom_RemoveMember_MemberGroup takes no argument, so the option list is
                    /// built without reference to filterMeta. The metadata reaches only the
                    /// renderer.
                    /// </summary>
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'MemberLabels'Member";
                        // ShowNone is false here, as on every member-group, project and asset-type
                        // configuration in this file. The label key is shared with the AddMember
                        // and MemberPlanning member-group filters.
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.TeamRoom_RemoveMember_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// The project filter uses TeamRoom_Project, an argument-less query that
                    /// AddMember.Filter.Project also calls. Both screens therefore offer the same
                    /// project options whatever filterMeta holds.
                    /// </summary>
                    internal static IFilterRenderer Project(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Scope.Name";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.TeamRoom_Project(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// This group is identical to RemoveMember.Filter except that MemberGroup calls
            /// TeamRoom_AddMember_MemberGroup instead of the remove-member query.
            /// </summary>
            internal static class AddMember {
                internal static class Filter {
                    /// <summary>
                    /// Same label and flags as the remove-member version. Only the argument-less
                    /// query method differs.
                    /// </summary>
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'MemberLabels'Member";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.TeamRoom_AddMember_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Same query, label and flags as RemoveMember.Filter.Project. Changing one
                    /// without the other makes the two screens diverge.
                    /// </summary>
                    internal static IFilterRenderer Project(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Scope.Name";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.TeamRoom_Project(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// The story board offers four filters: asset type, priority, theme and status.
            /// Priority and status use shared Common_QuickFilter queries, and theme uses a
            /// story-board query that the iteration planning board also reuses.
            /// </summary>
            internal static class StoryBoard {
                internal static class Filter {
                    /// <summary>
                    /// Inside this method, new AssetType(...) and AssetType.Configuration still
                    /// name the renderer type, not this method, because C# resolves that position
                    /// only against namespaces and types.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // This is the only AssetType factory in this file that sets
                        // DisabledPredicateName. The other asset-type filters leave it at the
                        // configuration's default.
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            DisabledPredicateName = "//Predicates/StoryBoard/DisableWorkitemFilter",
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// The Priority filters on the story, iteration planning, task, test and
                    /// dependency backlog boards all call Common_QuickFilter_WorkitemPriority and
                    /// set the same flags, so they are built alike.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Priority'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Theme leaves NonResetting unset, while Priority and Status on the same board
                    /// set it to true. Every Theme factory in this file follows that split.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_StoryBoard_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Status uses the TeamContext story-status query. The iteration planning, task
                    /// and test boards and both close-iteration lists use the same query, but
                    /// DependencyBoard.BackLog.Status calls the plain
                    /// Common_QuickFilter_StoryStatus instead.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// The iteration planning board repeats the story-board filters with one difference:
            /// its AssetType configuration has no DisabledPredicateName.
            /// </summary>
            internal static class IterationPlanningBoard {
                internal static class Filter {
                    /// <summary>
                    /// This configuration has the same label, flags and AssetTypes list as the
                    /// story board, minus the disabled-predicate setting.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same query and flags as StoryBoard.Filter.Priority.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Priority'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// This method calls TeamRoom_StoryBoard_Filter_Theme, not a query of its own,
                    /// so this board and the story board draw theme options from one query method.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_StoryBoard_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Same TeamContext status query and NonResetting flag as the story board.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// The task board's filters differ from the story board in two ways: its asset-type
            /// list excludes TestSet, and its Theme filter uses a task-board-specific query.
            /// </summary>
            internal static class TaskBoard {
                internal static class Filter {
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // AssetTypes lists only Story and Defect, the shortest work-item list
                        // among the Workitem Filter factories in this file.
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same shared priority query and flags as the other boards.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Priority'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Same TeamContext status query as the story board. This group declares Status
                    /// before Theme, but the order of methods has no effect on the renderers built.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// TeamRoom_TaskBoard_Filter_Theme is the task board's own theme query, unlike
                    /// the iteration planning board, which reuses the story-board query.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_TaskBoard_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// The test board matches the task board's flag layout. Its asset-type list includes
            /// TestSet again, and its Theme filter has its own query.
            /// </summary>
            internal static class TestBoard {
                internal static class Filter {
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // Same AssetTypes list as the story and iteration planning boards, without
                        // a disabled predicate.
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same shared priority query and flags as the other boards.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Priority'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Same TeamContext status query and flags as the other boards.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// TeamRoom_TestBoard_Filter_Theme is specific to the test board. Only the
                    /// label and flags are shared with the other Theme factories.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_TestBoard_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// The open-items and closed-items lists of the close-iteration screen have identical
            /// factories, member for member. Each list offers two asset-type filters, one over
            /// Story, Defect and TestSet and one over Task and Test, plus a status drop-down.
            /// </summary>
            internal static class CloseIteration {
                internal static class OpenItemsList {
                    /// <summary>
                    /// Same configuration as the board-level Workitem Filter asset-type controls.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// TaskTestAssetType is the only factory here that lists Task and Test. It also
                    /// uses its own label key so the two asset-type controls on one list can be
                    /// told apart.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// The label key names PrimaryWorkitem rather than Workitem, but the options
                    /// still come from the same TeamContext story-status query the boards use.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'PrimaryWorkitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
                
                /// <summary>
                /// Identical to OpenItemsList, so a change to one list's filters usually belongs in
                /// both.
                /// </summary>
                internal static class ClosedItemsList {
                    /// <summary>
                    /// Same as OpenItemsList.AssetType.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same as OpenItemsList.TaskTestAssetType.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same as OpenItemsList.Status, with the PrimaryWorkitem label and the
                    /// TeamContext query.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'PrimaryWorkitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }
            
            /// <summary>
            /// The capacity list combines a checkbox with a member-label drop-down.
            /// </summary>
            internal static class CapacityList {
                internal static class Filter {
                     /// <summary>
                     /// Despite its name, this method has nothing to do with the ShowAll flag on
                     /// drop-down configurations. It builds a Checkbox from a base configuration
                     /// that carries only a label and AutoPostBack, with no query or option list.
                     /// </summary>
                     internal static IFilterRenderer ShowAll(IFilterMeta filterMeta) {
                        BaseRenderer.Configuration config = new BaseRenderer.Configuration {
                            Label = "Checkbox'Show All Contributing Members",
                            AutoPostBack = true
                        };
                        return new Checkbox(filterMeta, config);
                    }

                    /// <summary>
                    /// QueryManager.MemberLabel takes no argument, so the options do not depend on
                    /// filterMeta. ShowNone is false, as on the other member-label drop-downs.
                    /// </summary>
                    internal static IFilterRenderer MemberLabelDropdown(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = "CapacityPlan'Dropdown'MemberLabels",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.MemberLabel(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }
            
            /// <summary>
            /// MemberList and NoMemberList share the same Theme factory body and the same
            /// TeamRoom_MemberPlanning_Theme query. Only MemberList adds a member-group filter.
            /// </summary>
            internal static class MemberPlanning {
                internal static class MemberList {
                    /// <summary>
                    /// Uses an argument-less query of its own. The label key and ShowNone false
                    /// match the add- and remove-member group filters.
                    /// </summary>
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'MemberLabels'Member";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.TeamRoom_MemberPlanning_MemberList_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// The theme query receives filterMeta. As with every Theme factory here,
                    /// NonResetting is not set.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_MemberPlanning_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }

                internal static class NoMemberList {
                    /// <summary>
                    /// Identical to MemberList.Theme, so the two lists offer the same theme options
                    /// for a given filterMeta.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Parent'Story";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.TeamRoom_MemberPlanning_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            /// <summary>
            /// BackLog holds the backlog's work-item filters, and Epic holds the epic filters,
            /// including two team drop-downs that are the only configurations in this file to set
            /// ShowEmpty.
            /// </summary>
            internal static class DependencyBoard {
                internal static class BackLog {
                    /// <summary>
                    /// Same configuration as the board-level Workitem Filter asset-type controls.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        AssetType.Configuration config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetType(filterMeta, config);
                    }

                    /// <summary>
                    /// Same shared priority query and flags as the other boards.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Priority'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// This Status filter calls Common_QuickFilter_StoryStatus, not the TeamContext
                    /// variant every other Workitem status filter here uses, so its option set can
                    /// differ from theirs.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'Workitem";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }
                }

                internal static class Epic {
                    /// <summary>
                    /// Declared public inside internal classes, so its effective accessibility is
                    /// still internal, because C# caps a member's accessibility at that of its
                    /// containing type.
                    /// </summary>
                    public static IFilterRenderer Category(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Category'PrimaryWorkitem";
                        // var infers AbstractDropDown.Configuration, so this is the same
                        // configuration type the explicitly typed factories use.
                        var config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// The epic-specific status query pairs with the PrimaryWorkitem status label
                    /// and NonResetting, as on the close-iteration status filters.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Status'PrimaryWorkitem";
                        var config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }


                    /// <summary>
                    /// IUserSettingsService is resolved from the service locator on every call, so
                    /// the label follows the setting in effect when the renderer is built. A
                    /// renderer that already exists keeps the label it was given.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        bool useTeamsLabel = !ServiceLocator.Locator.Resolve<IUserSettingsService>().UseClassicEpicTree;
                        // For example, UseClassicEpicTree false makes useTeamsLabel true and picks
                        // the Teams'Workitem key, while UseClassicEpicTree true picks Team'Story.
                        // Only the label changes; the query is the same in both cases.
                        string label = useTeamsLabel ? "AttributeDefinition'Teams'Workitem" : "AttributeDefinition'Team'Story";
                        // ShowEmpty is set only here and in TargetTeam. The team options come from
                        // the iteration-common planning query, not a team-room one.
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_IterationCommon_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// TargetTeam has a fixed label and uses the general QueryManager.Team query,
                    /// with the same ShowEmpty flag as Team.
                    /// </summary>
                    internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                        const string label = "AttributeDefinition'Team'Epic";
                        AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }
        }

        internal static partial class PlanningRoom {
            /// <summary>
            /// Same label key, flags and ShowNone false as the team-room project filters, but the
            /// options come from PlanningRoom_Project instead of TeamRoom_Project.
            /// </summary>
            internal static IFilterRenderer Project(IFilterMeta filterMeta) {
                const string label = "AttributeDefinition'Scope.Name";
                AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                    Label = label,
                    AutoPostBack = true,
                    ShowAll = true,
                    ShowNone = false,
                    Query = QueryManager.PlanningRoom_Project(),
                    CoerceAction = CoerceType.OidCollection
                };
                return new DropDown(filterMeta, config);
            }

            /// <summary>
            /// The epic board offers a category filter and an owner filter, each with its own
            /// planning-room query.
            /// </summary>
            internal static class EpicBoard {
                /// <summary>
                /// Public inside internal classes, so effectively internal, like Epic.Category. It
                /// differs from that factory only in calling the epic-board category query.
                /// </summary>
                public static IFilterRenderer Category(IFilterMeta filterMeta) {
                    const string label = "AttributeDefinition'Category'PrimaryWorkitem";
                    var config = new AbstractDropDown.Configuration {
                        Label = label,
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningRoom_EpicBoard_Filter_Category(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// This is the only factory here that sets VisiblePredicateName, which ties the
                /// control to the named OwnerFilterEnabled predicate. It leaves NonResetting unset,
                /// unlike Category on the same board.
                /// </summary>
                internal static IFilterRenderer Owner(IFilterMeta filterMeta) {
                    const string label = "Dropdown'Owner";
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = label,
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningRoom_EpicBoard_Filter_Owner(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                        VisiblePredicateName = "OwnerFilterEnabled"
                    };
                    return new DropDown(filterMeta, config);
                }
            }

            internal static partial class Roadmapping {
                /// <summary>
                /// The saved-roadmap drop-down differs from the others in several ways: ShowAll is
                /// false, ShowNone is true with its own NoneLabel key, NonResetting is set to false
                /// explicitly, and CoerceAction is left at the configuration default.
                /// </summary>
                internal static IFilterRenderer NamedRoadmap(IFilterMeta filterMeta) {
                    const string label = "Roadmapping'SavedView'Label";

                    // NoneLabel is set only here, giving the none entry a saved-view
                    // default-settings key instead of whatever label the drop-down would otherwise
                    // use.
                    AbstractDropDown.Configuration config = new AbstractDropDown.Configuration {
                        Label = label,
                        AutoPostBack = true,
                        ShowAll = false,
                        ShowNone = true,
                        Query = QueryManager.Roadmap_NamedView_DropDown(filterMeta),
                        NonResetting = false,
                        NoneLabel = "Roadmapping'SavedView'Default'Settings"
                    };

                    return new DropDown(filterMeta, config);
                }
            }
        }
    }
}
