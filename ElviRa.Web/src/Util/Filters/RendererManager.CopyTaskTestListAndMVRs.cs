/*
 * Builds the filter controls for report lists, planning copy screens, dependency pickers, MVR
 * assignment pickers and a timesheet audit. Each static factory takes an IFilterMeta, fills a
 * configuration object and returns a renderer built from that same meta and configuration. Most
 * dropdown factories get their option query from a QueryManager method, usually fed the incoming
 * meta. The factories keep no state and can be called in any order. The one link between them is
 * the StoryStatus factories, which pass their query a meta tagged with the nesting path of a
 * sibling Team factory.
 */
using System.Linq;
using ElviRa.Domain.Transitions;
using static ElviRa.Duration;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using ElviRa.Web.Util.Filters.Renderers;
using static ElviRa.Web.Util.Filters.Renderers.LookupFilterConfiguration;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class RendererManager
    {
        internal static partial class Reports
        {
            internal static partial class Lists
            {
                internal static partial class StoryList
                {
                    internal static partial class Filter
                    {
                        /// <summary>
                        /// Builds an auto-posting team dropdown for the story list with both an all
                        /// and a none entry. Options come from the story-list team query, which
                        /// receives the incoming meta unchanged, and the selection is coerced to an
                        /// OID collection. The path of this method,
                        /// Reports/Lists/StoryList/Filter/Team, is the context literal that
                        /// StoryStatus below writes out by hand.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta)
                        {
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Team'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Reports_Lists_StoryList_Filter_Team(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                            // The meta handed to the query is also handed to the renderer, so both
                            // are built from the same filter description.
                            return new DropDown(filterMeta, config);
                        }

                        /// <summary>
                        /// Builds the story status dropdown from the shared scope-or-team status
                        /// query. Before the call, the meta is passed through WithContext with a
                        /// string that spells the nesting path of the Team factory above, not this
                        /// method's own path. If Team is moved or an enclosing class is renamed,
                        /// the literal no longer matches that path and must be edited by hand.
                        /// </summary>
                        internal static IFilterRenderer StoryStatus(IFilterMeta filterMeta)
                        {
                            // Unlike Team, this config sets NonResetting. Its label key names the
                            // Status attribute of PrimaryWorkitem, while the team label uses a
                            // Workitem key.
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Status'PrimaryWorkitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(
                                        filterMeta.WithContext("Reports/Lists/StoryList/Filter/Team")),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }

                /// <summary>
                /// Groups the three task-list filters. Timebox and Team each use their own
                /// task-list query with the plain meta, and StoryStatus reuses the shared status
                /// query under a Team context string.
                /// </summary>
                internal static class TaskList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Builds a timebox dropdown for the task list that offers all and none
                        /// entries, posts back on change and coerces the choice to an OID
                        /// collection. Its options come from the task-list timebox query, which
                        /// receives the meta as given.
                        /// </summary>
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta)
                        {
                            // The label key is the Workitem Timebox attribute, the same key the
                            // test-list timebox uses. Only the Query line separates the two
                            // configs.
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Timebox'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Reports_Lists_TaskList_Filter_Timebox(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                            return new DropDown(filterMeta, config);
                        }

                        /// <summary>
                        /// Builds the team dropdown for the task list. It has the same settings as
                        /// the story-list team filter and differs only in the query method, which
                        /// is the task-list team query.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta)
                        {
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Team'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Reports_Lists_TaskList_Filter_Team(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                            return new DropDown(filterMeta, config);
                        }

                        /// <summary>
                        /// Builds the status filter for the task list. It shares the scope-or-team
                        /// status query with the other StoryStatus factories. The context literal
                        /// here spells the path of TaskList.Filter.Team above, so that string has
                        /// to change whenever that factory is moved or renamed.
                        /// </summary>
                        internal static IFilterRenderer StoryStatus(IFilterMeta filterMeta)
                        {
                            // The label key reads Parent.Status on Task, which describes a status
                            // taken from the parent item rather than from the listed row.
                            // NonResetting is set here and is not set on the sibling Timebox and
                            // Team configs.
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent.Status'Task",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(
                                        filterMeta.WithContext("Reports/Lists/TaskList/Filter/Team")),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }

                /// <summary>
                /// Groups the three test-list filters. The layout matches TaskList, with the
                /// test-list queries in place of the task-list ones.
                /// </summary>
                internal static class TestList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Builds the test-list timebox dropdown. Its settings match the task-list
                        /// timebox, and the options come from the test-list timebox query fed the
                        /// incoming meta.
                        /// </summary>
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta)
                        {
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Timebox'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Reports_Lists_TestList_Filter_Timebox(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                            return new DropDown(filterMeta, config);
                        }

                        /// <summary>
                        /// Builds the test-list team dropdown with all and none entries, auto
                        /// postback and OID-collection coercion. The options come from the
                        /// test-list team query.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta)
                        {
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Team'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Reports_Lists_TestList_Filter_Team(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                            return new DropDown(filterMeta, config);
                        }

                        /// <summary>
                        /// Builds the status filter for the test list. The meta passed to the
                        /// shared status query carries the path of TestList.Filter.Team. The label
                        /// key is the same Parent.Status on Task key the task list uses, so both
                        /// lists display the same caption.
                        /// </summary>
                        internal static IFilterRenderer StoryStatus(IFilterMeta filterMeta)
                        {
                            var config =
                                new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent.Status'Task",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(
                                        filterMeta.WithContext("Reports/Lists/TestList/Filter/Team")),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the filters for copying task and test lists in story planning. There are two
        /// asset-type pickers plus dropdowns for scope, timebox, team, parent, status, priority and
        /// owner.
        /// </summary>
        internal static class StoryPlanning
        {
            internal static class CopyTaskTestList
            {
                /// <summary>
                /// Builds an asset-type picker instead of a dropdown. Its choices are given as one
                /// comma-separated string, Story, Defect and TestSet. ShowAll is on and ShowNone is
                /// off, so no none entry is requested.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                {
                    // Inside this class the simple name AssetType resolves to this method, so C#
                    // member lookup needs the renderer type written with its full namespace.
                    var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                    {
                     Label = "Label'Workitem Filter",
                     AutoPostBack = true,
                     ShowAll = true,
                     ShowNone = false,
                     AssetTypes = "Story,Defect,TestSet",
                    };
                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                }

                /// <summary>
                /// Builds the second asset-type picker on this screen, limited to the Task and Test
                /// types. It has its own label key and otherwise uses the same flags as AssetType
                /// above.
                /// </summary>
                internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta)
                {
                    var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                    {
                        Label = "Label'Task and Test Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Task,Test",
                    };
                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                }

                /// <summary>
                /// Builds the scope dropdown. ShowNone is not assigned, so it keeps the
                /// configuration's default. HasQuickLookupAction is set to false. The query method
                /// takes no argument, so the option list does not depend on the meta, unlike the
                /// other dropdowns in this class.
                /// </summary>
                internal static IFilterRenderer Scope(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Scope'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            Query = QueryManager.StoryPlanning_CopyTaskTestList_Filter_Scope(),
                            CoerceAction = CoerceType.OidCollection,
                            HasQuickLookupAction = false
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the timebox dropdown with a label key taken from the Story Timebox
                /// attribute. Its options come from the copy-list timebox query fed the meta, and
                /// it offers all and none entries.
                /// </summary>
                internal static IFilterRenderer Timebox(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.StoryPlanning_CopyTaskTestList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the team dropdown. This config is the only one in this file that sets
                /// ShowEmpty, in addition to the all and none entries.
                /// </summary>
                internal static IFilterRenderer Team(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.StoryPlanning_CopyTaskTestList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds a dropdown named Theme whose label key is the Parent attribute of Story.
                /// Its options come from the copy-list theme query.
                /// </summary>
                internal static IFilterRenderer Theme(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.StoryPlanning_CopyTaskTestList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the status dropdown from the common quick-filter status query, given the
                /// plain meta. It does not use the scope-or-team variant and does not call
                /// WithContext the way the report-list status filters do.
                /// </summary>
                internal static IFilterRenderer Status(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the priority dropdown from the common workitem-priority query. Like
                /// Status, it is marked NonResetting.
                /// </summary>
                internal static IFilterRenderer Priority(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Priority'PrimaryWorkitem",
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
                /// Builds the owner dropdown. The label key comes from the Dropdown group rather
                /// than an attribute definition. VisiblePredicateName names OwnerFilterEnabled, so
                /// whether the filter is shown depends on that predicate.
                /// </summary>
                internal static IFilterRenderer Owner(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "Dropdown'Owner",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.StoryPlanning_CopyTaskTestList_Filter_Owner(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            VisiblePredicateName = "OwnerFilterEnabled"
                        };
                    return new DropDown(filterMeta, config);
                }
            }
        }

        /// <summary>
        /// Defect planning has only the scope filter here, built the same way as the story-planning
        /// scope filter.
        /// </summary>
        internal static class DefectPlanning
        {
            internal static class CopyTaskTestList
            {
                /// <summary>
                /// Builds the defect scope dropdown with a label from the Defect Scope attribute
                /// and an argument-free query. ShowNone stays at its default, and quick lookup is
                /// turned off.
                /// </summary>
                internal static IFilterRenderer Scope(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Scope'Defect",
                            AutoPostBack = true,
                            ShowAll = true,
                            Query = QueryManager.DefectPlanning_CopyTaskTestList_Filter_Scope(),
                            CoerceAction = CoerceType.OidCollection,
                            HasQuickLookupAction = false
                        };
                    return new DropDown(filterMeta, config);
                }
            }
        }

        /// <summary>
        /// Groups the pickers for assigning downstream and upstream dependencies. Each direction
        /// has a parent dropdown and a Story/Defect/TestSet asset-type picker, and the two
        /// directions differ only in their theme queries.
        /// </summary>
        internal static class Dependencies
        {
            internal static class AssignDownstream
            {
                /// <summary>
                /// Builds the parent-based dropdown for downstream assignment. The label key is
                /// Parent on Story, and the options come from the downstream theme query fed the
                /// meta.
                /// </summary>
                internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Dependencies_AssignDownstream_ThemeDropdown(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the downstream asset-type picker for Story, Defect and TestSet, with an
                /// all entry and no none entry. Its full type name avoids the clash with this
                /// method's own name.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                {
                    var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                                     {
                                         Label = "Label'Workitem Filter",
                                         AutoPostBack = true,
                                         ShowAll = true,
                                         ShowNone = false,
                                         AssetTypes = "Story,Defect,TestSet",
                                     };
                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                }
            }

            internal static class AssignUpstream
            {
                /// <summary>
                /// Builds the upstream counterpart of ThemeDropdown. The settings are identical and
                /// the query is the upstream theme query.
                /// </summary>
                internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                {
                    var config =
                        new AbstractDropDown.Configuration
                        {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Dependencies_AssignUpstream_ThemeDropdown(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds the upstream asset-type picker with the same label, flags and type list
                /// as the downstream one.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                {
                    var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                    {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect,TestSet",
                    };
                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                }
            }
        }
        /// <summary>
        /// Groups the timesheet audit filters: two member lookups, an action dropdown, a state
        /// dropdown, a start date and a duration.
        /// </summary>
        internal static class Timesheet
        {
            internal static class Audit
            {
                /// <summary>
                /// Builds a member lookup filter whose configuration type supplies everything
                /// except coercion. Only CoerceAction is set, which makes the selection an OID
                /// collection.
                /// </summary>
                internal static IFilterRenderer Member(IFilterMeta filterMeta)
                {
                    var config = new TimesheetMemberConfiguration
                    {
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new MemberLookupFilter(filterMeta, config);
                }

                /// <summary>
                /// Builds a second member lookup filter with the same renderer class as Member. The
                /// ChangedBy configuration type is what separates the two.
                /// </summary>
                internal static IFilterRenderer ChangedBy(IFilterMeta filterMeta)
                {
                    var config = new ChangedByConfiguration
                    {
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new MemberLookupFilter(filterMeta, config);
                }

                /// <summary>
                /// Builds a dropdown of timesheet actions with a fixed option list rather than a
                /// query. ShowNone is off, and no CoerceAction is set.
                /// </summary>
                internal static IFilterRenderer Action(IFilterMeta filterMeta)
                {
                    var config = new AbstractDropDown.Configuration
                    {
                        Label = "TimeSheet'Label'Action",
                        ShowAll = true,
                        ShowNone = false,
                        AutoPostBack = true
                    };
                    // The options are taken from the supported transition actions at the time the
                    // filter is built.
                    var v1PossibleValues = TimesheetTransitions.SupportedActions();
                    // Each action becomes both the key and the value, so the submitted value and
                    // the displayed text are the same string. For example, an action Approve maps
                    // to Approve. If the source lists an action twice, ToDictionary throws
                    // ArgumentException on the duplicate key.
                    return new BasicDropDown(filterMeta, config, v1PossibleValues.ToDictionary(a => a, a => a));
                }

                /// <summary>
                /// Builds the current-state filter with a dedicated timesheet state dropdown class,
                /// which is given no query or option list here. Its flags match Action.
                /// </summary>
                internal static IFilterRenderer CurrentState(IFilterMeta filterMeta)
                {
                    var config = new AbstractDropDown.Configuration
                                     {
                                         Label = "TimeSheet'Label'CurrentState",
                                         ShowAll = true,
                                         ShowNone = false,
                                         AutoPostBack = true
                                     };
                    return new TimesheetStateDropDown(filterMeta, config);
                }

                /// <summary>
                /// Builds a date filter whose plain base configuration carries only a label. No
                /// postback or coercion is set.
                /// </summary>
                internal static IFilterRenderer StartDate(IFilterMeta filterMeta)
                {
                    var config = new BaseRenderer.Configuration
                    {
                        Label = "TimeSheet'Report'Audit'Label'StartDate"
                    };
                    return new Date(filterMeta, config);
                }

                /// <summary>
                /// Builds a duration filter limited to minutes. The method shares its name with the
                /// renderer type, so the type is written out in full both here and in the
                /// configuration below.
                /// </summary>
                internal static IFilterRenderer Duration(IFilterMeta filterMeta)
                {
                    var config = new ElviRa.Web.Filters.Renderers.Duration.Configuration
                    {
                        Label = "TimeSheet'Report'Audit'Label'Duration",
                        SupportedUnits = Unit.Minute
                    };
                    return new ElviRa.Web.Filters.Renderers.Duration(filterMeta, config);
                }
            }
        }

        /// <summary>
        /// Groups the build-project dropdowns for assigning primary workitems completed by build
        /// runs and defects found by them. These configs use LabelAttribute, an attribute path,
        /// instead of a Label resource key.
        /// </summary>
        internal static class BuildRunMVR
        {
            internal static class CompletesPrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the build-project dropdown for this assignment. Its query takes no
                    /// arguments, so the meta only reaches the renderer. It offers an all entry, no
                    /// none entry, and coerces the choice to an OID collection.
                    /// </summary>
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    LabelAttribute = "BuildRun.BuildProject",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    Query = QueryManager.BuildRunMVR_CompletesPrimaryWorkitems_Assign_BuildProject(),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class FoundDefects
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds a build-project dropdown identical to the one above except for its
                    /// found-defects query.
                    /// </summary>
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    LabelAttribute = "BuildRun.BuildProject",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    Query = QueryManager.BuildRunMVR_FoundDefects_Assign_BuildProject(),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }
                }
            }
        }

        /// <summary>
        /// Groups the filters for assigning primary workitems to a change set: a theme dropdown and
        /// a Story/Defect/TestSet asset-type picker.
        /// </summary>
        internal static class ChangeSetMVR
        {
            internal static class PrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the theme dropdown. It is labelled by the attribute path
                    /// Workitem.ParentAndUp:Theme and offers all and none entries. Its options come
                    /// from the change-set theme query fed the meta.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                            {
                                LabelAttribute = "Workitem.ParentAndUp:Theme",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.ChangeSetMVR_PrimaryWorkitems_Assign_ThemeDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds the asset-type picker for Story, Defect and TestSet. The method name
                    /// here differs from the renderer type, and the type is written in full as in
                    /// the other pickers.
                    /// </summary>
                    internal static IFilterRenderer AssetTypeDropdown(IFilterMeta filterMeta)
                    {
                        var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                        {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                        };
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }
        }

        /// <summary>
        /// Groups the defect MVR pickers: timebox and theme for affected items, build projects for
        /// completions and found-in runs, and parent and asset type for dependants and
        /// dependencies.
        /// </summary>
        internal static class DefectMVR
        {
            internal static class AffectedByDefects
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the timebox dropdown for assigning items affected by defects. It is
                    /// labelled by the Workitem.Timebox attribute path, and its options come from
                    /// the matching defect MVR query fed the meta.
                    /// </summary>
                    internal static IFilterRenderer TimeboxDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                            {
                                LabelAttribute = "Workitem.Timebox",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.DefectMVR_AffectedByDefects_Assign_TimeboxDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds the theme dropdown for the same assignment, using the
                    /// ParentAndUp:Theme attribute path as its label, the same path the change-set
                    /// theme dropdown uses.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                            {
                                LabelAttribute = "Workitem.ParentAndUp:Theme",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.DefectMVR_AffectedByDefects_Assign_ThemeDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class AffectedPrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds a timebox dropdown for affected primary workitems. It mirrors the
                    /// affected-by-defects version with its own query.
                    /// </summary>
                    internal static IFilterRenderer TimeboxDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                            {
                                LabelAttribute = "Workitem.Timebox",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.DefectMVR_AffectedPrimaryWorkitems_Assign_TimeboxDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds a theme dropdown for affected primary workitems. Only the query
                    /// separates it from the affected-by-defects theme dropdown.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                            {
                                LabelAttribute = "Workitem.ParentAndUp:Theme",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.DefectMVR_AffectedPrimaryWorkitems_Assign_ThemeDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class CompletesPrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the build-project dropdown for completed primary workitems. The query
                    /// takes no argument, and no none entry is offered.
                    /// </summary>
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    LabelAttribute = "BuildRun.BuildProject",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    Query = QueryManager.DefectMVR_CompletesPrimaryWorkitems_Assign_BuildProject(),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class FoundInBuildRuns
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the build-project dropdown for found-in build runs, with the same
                    /// settings and an argument-free query.
                    /// </summary>
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    LabelAttribute = "BuildRun.BuildProject",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    Query = QueryManager.DefectMVR_FoundInBuildRuns_Assign_BuildProject(),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class Dependants
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the parent dropdown for defect dependants. It uses a Label resource
                    /// key, Parent on Defect, rather than an attribute path like the other defect
                    /// MVR theme dropdowns.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent'Defect",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.DefectMVR_Dependants_Assign_ThemeDropdown(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                            };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds the asset-type picker for dependants, offering Story, Defect and
                    /// TestSet with an all entry only.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                    {
                        var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                        {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                        };
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }

            internal static class Dependencies
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the parent dropdown for defect dependencies, identical to the
                    /// dependants version apart from the query.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent'Defect",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.DefectMVR_Dependencies_Assign_ThemeDropdown(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds the dependencies asset-type picker with the same configuration as the
                    /// dependants picker.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                    {
                        var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                        {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                        };
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }
        }

        internal static partial class TestSetMVR
        {
            /// <summary>
            /// Holds the test set dependant pickers: a parent dropdown and an asset-type picker.
            /// </summary>
            internal static class Dependants
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Builds the parent dropdown for test set dependants. The label key is Parent
                    /// on TestSet, and the options come from the test set dependants theme query.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent'TestSet",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.TestSetMVR_Dependants_Assign_ThemeDropdown(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Builds the test set dependants asset-type picker, again limited to Story,
                    /// Defect and TestSet.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta)
                    {
                        var config = new ElviRa.Web.Filters.Renderers.AssetType.Configuration
                        {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                        };
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }

            internal static partial class Dependencies
            {
                internal static partial class Assign
                {
                    /// <summary>
                    /// Builds the parent dropdown for test set dependencies, matching the
                    /// dependants version except for its query.
                    /// </summary>
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta)
                    {
                        var config =
                            new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Parent'TestSet",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.TestSetMVR_Dependencies_Assign_ThemeDropdown(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                        return new DropDown(filterMeta, config);
                    }
                }
            }
        }
    }
}
