/*
 * Builds the filter widgets for the work-item planning, roadmapping and report pages. Each static
 * factory method takes an IFilterMeta, fills in a configuration object and wraps it in a renderer:
 * DropDown, ListRelationDropDown, AssetType, Checkbox, Date, PopupDropdown or MemberLookupFilter.
 * The configuration carries a label key or attribute path, postback and All/None/Empty options, a
 * query from QueryManager, and a coercion type. Most query builders receive the same filterMeta
 * that the renderer gets, and some receive a copy tagged with another filter's path through
 * WithContext. The methods keep no state of their own; only EpicBreakdownList.Team reads a user
 * setting.
 */
using System;

using ElviRa.FilterableRepositories;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;

namespace ElviRa.Web.Util.Filters {
    static partial class RendererManager {
        internal static partial class Planning {
            internal static partial class WorkitemPlanning {
                internal static partial class Roadmapping {
                    /// <summary>
                    /// Roadmap team filter for epics. It offers the All, None and Empty entries and
                    /// posts back on change. Its option list comes from
                    /// QueryManager.Roadmap_Filter_Team, built from the same filterMeta the
                    /// DropDown receives.
                    /// </summary>
                    internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                        // Label takes a fixed key string, unlike the ProjectTimeline filters,
                        // which use LabelAttribute with an attribute path.
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Team'Epic",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Roadmap_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Group-by picker for the roadmap, working on the Epic asset type.
                    /// MultiValuePlusWhitelist mode is paired with a GroupByWhiteList instance, so
                    /// the config and the whitelist class have to be changed together.
                    /// </summary>
                    internal static IFilterRenderer GroupBy(IFilterMeta filterMeta) {
                        // ShowNone is set but ShowAll is not, so this picker is configured without
                        // an All entry.
                        var config = new ListRelationDropDown.Configuration {
                            Label = "Roadmapping'Filter'GroupByAttributes",
                            AutoPostBack = true,
                            OnAssetType = "Epic",
                            Mode = ListRelationDropDown.Mode.MultiValuePlusWhitelist,
                            ShowNone = true,
                            WhiteList = new GroupByWhiteList(),
                        };
                        // These four attribute paths are passed to the renderer separately from
                        // the config. They carry the "Epic." prefix, and two of them go one level
                        // deeper (PlanningLevel, Level), while the whitelist compares bare
                        // attribute names.
                        var groupByAttribute = new string[] { "Epic.Scope.PlanningLevel", "Epic.StrategicThemes.Level", "Epic.AlignedOkrs:OkrObjective", "Epic.AlignedOkrs:KeyResult" };
                        // The attribute array is the third constructor argument; it is the only
                        // call in this file that passes more than filterMeta and config.
                        return new ListRelationDropDown(filterMeta, config, groupByAttribute);
                    }

                    /// <summary>
                    /// Stateless predicate that decides which Epic attribute definitions the
                    /// group-by picker may list. A new instance is created for each GroupBy call,
                    /// which is harmless because the class holds no fields.
                    /// </summary>
                    internal class GroupByWhiteList : IMatchA<IAttributeDefinition> {
                        /// <summary>
                        /// Uses C# string ==, which is ordinal and case-sensitive. For example,
                        /// "Team" matches, while "team" or "Epic.Team" do not. A null Name simply
                        /// fails every comparison and returns false, but a null item throws
                        /// NullReferenceException when Name is read.
                        /// </summary>
                        public bool IsAMatch(IAttributeDefinition item) {
                            // The OKR entries must stay equal to the matching entries in the array
                            // built in GroupBy.
                            return item.Name == "StrategicThemes"
                                || item.Name == "Team"
                                || item.Name == "Scope"
                                || item.Name == "PlannedRelease"
                                || item.Name == "AlignedOkrs:OkrObjective"
                                || item.Name == "AlignedOkrs:KeyResult";
                        }
                    }


                }
                /// <summary>
                /// Status and planning-level filters for the project timeline. Both are marked
                /// NonResetting and are labelled from attribute paths, not from fixed keys.
                /// </summary>
                internal static class ProjectTimeline {
                    /// <summary>
                    /// The label comes from the attribute path "Scope.Status". The option list
                    /// comes from a planning-wide status query, not from one specific to the
                    /// timeline.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // NonResetting = true is set here and in the other status, priority and
                        // category filters below, but it is not set on any of the team or timebox
                        // filters.
                        var config = new AbstractDropDown.Configuration {
                            LabelAttribute = "Scope.Status",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_Filter_Status(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }

                    /// <summary>
                    /// Works the same way as Status above, but uses the "Scope.PlanningLevel"
                    /// attribute and the planning-level query.
                    /// </summary>
                    internal static IFilterRenderer PlanningLevel(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            LabelAttribute = "Scope.PlanningLevel",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_Filter_PlanningLevel(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
                /// <summary>
                /// Filters for the epic breakdown list. Team, TargetTeam and BacklogTeam all share
                /// one team query and differ only in their label, so changing that query changes
                /// all three dropdowns.
                /// </summary>
                internal static class EpicBreakdownList {

                    /// <summary>
                    /// This is the only factory here whose output depends on user state: the label
                    /// is chosen per call from the current user's settings, while the rest of the
                    /// config is fixed.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        // The service is resolved from the global locator on every call and is not
                        // cached. A changed setting therefore shows up in the next renderer built,
                        // but a renderer that already exists keeps its old label.
                        bool useClassicEpicTree = ServiceLocator.Locator.Resolve<IUserSettingsService>().UseClassicEpicTree;
                        // The condition is negated, so UseClassicEpicTree = false gives the
                        // "Filter'TargetTeamOrTeam" key and true gives the story team key. For
                        // example, a user who has the classic tree enabled sees the same label
                        // that BacklogTeam uses.
                        var label = !useClassicEpicTree
                            ? "Filter'TargetTeamOrTeam"
                            : "AttributeDefinition'Team'Story";
                        var config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Fixed epic-team label with the same query as Team. This label key is
                    /// identical to the one used by Roadmapping.TargetTeam, although the query
                    /// differs.
                    /// </summary>
                    internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                        var label = "AttributeDefinition'Team'Epic";
                        var config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Fixed story-team label with the same query as Team. This label is what Team
                    /// also shows when the classic epic tree is on.
                    /// </summary>
                    internal static IFilterRenderer BacklogTeam(IFilterMeta filterMeta) {
                        var label = "AttributeDefinition'Team'Story";
                        var config = new AbstractDropDown.Configuration {
                            Label = label,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Parent filter for the breakdown list. It has no ShowEmpty, so only All and
                    /// None are offered alongside the query results.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Draws its options from the shared quick-filter epic status query rather than
                    /// from a query specific to the breakdown list.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Declared public while its siblings are internal, but its effective
                    /// accessibility is capped at internal by the enclosing classes.
                    /// </summary>
                    public static IFilterRenderer Category(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Category'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }

                }
                /// <summary>
                /// Team filter for the planning issue list. Unlike most other team filters in this
                /// file, it does not set ShowEmpty and it uses the key "Dropdown'Team".
                /// </summary>
                internal static class IssueList {
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "Dropdown'Team",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_IssueList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
                /// <summary>
                /// Filters for the task and test list. ThemeStoryList below reuses the Timebox,
                /// Team and Theme queries of this class.
                /// </summary>
                internal static class TaskTestList {
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Of the filters in this class, only the team filter turns on ShowEmpty.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// The renderer gets the plain filterMeta, while the status query gets a copy
                    /// tagged with "Planning/WorkitemPlanning/TaskTestList/Filter/Team". That
                    /// string mirrors the nesting of TaskTestList.Team in this class, so renaming
                    /// or moving that filter means editing this literal as well.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext("Planning/WorkitemPlanning/TaskTestList/Filter/Team")),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Priority options come from a shared quick-filter query. Like Status, this
                    /// filter is marked NonResetting.
                    /// </summary>
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Priority'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// In the new expressions inside this method, "AssetType" names the renderer
                    /// type and not this method, because C# type-name lookup skips methods.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // AssetTypes is one comma-separated string of three type names. ShowNone =
                        // false offers All without a None entry. Coercion is AssetTypeCollection
                        // rather than OidCollection, because the values are asset type names and
                        // not query results.
                        var config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                            CoerceAction = CoerceType.AssetTypeCollection,
                            NonResetting = true,
                        };

                        return new AssetType(filterMeta, config);
                    }
                    /// <summary>
                    /// Second asset-type selector that limits Task and Test entries. It is disabled
                    /// through the named predicate
                    /// "WorkitemPlanning/TaskTestList/TaskTestAssetTypeFalse". Unlike AssetType
                    /// above, it sets neither CoerceAction nor NonResetting.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        var config = new AssetType.Configuration {
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            DisabledPredicateName = "WorkitemPlanning/TaskTestList/TaskTestAssetTypeFalse",
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test",
                        };

                        return new AssetType(filterMeta, config);
                    }

                }
                /// <summary>
                /// Filters for the theme story list. Timebox, Team and Theme call the TaskTestList
                /// query builders directly, so a change to those queries affects both lists.
                /// </summary>
                internal static class ThemeStoryList {
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        // This initializer is written with empty constructor parentheses; in C#
                        // that is the same as omitting them.
                        var config = new AbstractDropDown.Configuration() {
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_WorkitemPlanning_TaskTestList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Uses the same shared status query as TaskTestList.Status, but tags the
                    /// filterMeta with this class's own Team path,
                    /// "Planning/WorkitemPlanning/ThemeStoryList/Filter/Team".
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext("Planning/WorkitemPlanning/ThemeStoryList/Filter/Team")),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Same three asset types as TaskTestList.AssetType, but without its
                    /// CoerceAction and NonResetting settings, so the two selectors are configured
                    /// differently.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        var config = new AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet",
                        };

                        return new AssetType(filterMeta, config);
                    }
                }
                /// <summary>
                /// Holds a single checkbox for showing inactive themes. It uses only the base
                /// configuration, with no query or coercion.
                /// </summary>
                internal static class ThemeTreeList {
                    /// <summary>
                    /// Checkbox with the "Checkbox'Show Inactive Themes" key that posts back when
                    /// toggled.
                    /// </summary>
                    internal static IFilterRenderer Inactive(IFilterMeta filterMeta) {
                        var config = new BaseRenderer.Configuration {
                            Label = "Checkbox'Show Inactive Themes",
                            AutoPostBack = true,
                        };
                        return new Checkbox(filterMeta, config);
                    }
                }

            }
        }
        /// <summary>
        /// Build-project filter for the list used to add build runs in which primary work items
        /// were completed.
        /// </summary>
        internal static class PrimaryWorkitemCompletedInBuildRuns {
            internal static class AddList {
                /// <summary>
                /// The query builder takes no arguments, so its options do not depend on
                /// filterMeta. ShowNone = false leaves All as the only extra entry besides the
                /// build projects.
                /// </summary>
                internal static IFilterRenderer BuildProject(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        LabelAttribute = "BuildRun.BuildProject",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = QueryManager.PrimaryWorkitemCompletedInBuildRuns_AddList_BuildProject(),
                        CoerceAction = CoerceType.OidCollection,
                    };
                    return new DropDown(filterMeta, config);
                }
            }
        }
        internal static partial class Reports {
            /// <summary>
            /// Filters for the build run report: an inactive toggle, a start and end date, and a
            /// build project dropdown.
            /// </summary>
            internal static class BuildRunList {
                /// <summary>
                /// Checkbox that posts back, labelled with the inactive build runs key.
                /// </summary>
                internal static IFilterRenderer Closed(IFilterMeta filterMeta) {
                    var config = new BaseRenderer.Configuration {
                        Label = "Checkbox'Show Inactive BuildRuns",
                        AutoPostBack = true,
                    };
                    return new Checkbox(filterMeta, config);
                }

                /// <summary>
                /// The date filters set only a label. Nothing in their config asks for
                /// AutoPostBack, unlike the checkbox and the dropdown in this class.
                /// </summary>
                internal static IFilterRenderer StartDate(IFilterMeta filterMeta) {
                    var config = new BaseRenderer.Configuration {
                        Label = "Label'StartDate",
                    };
                    return new Date(filterMeta, config);
                }

                internal static IFilterRenderer EndDate(IFilterMeta filterMeta) {
                    var config = new BaseRenderer.Configuration {
                        Label = "Label'EndDate",
                    };
                    return new Date(filterMeta, config);
                }

                /// <summary>
                /// Labelled from the "BuildRun.BuildProject" attribute path. It offers All but no
                /// None, and its options come from a query built with filterMeta.
                /// </summary>
                internal static IFilterRenderer BuildProject(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        LabelAttribute = "BuildRun.BuildProject",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = QueryManager.Reports_BuildRunList_BuildProject(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                    };
                    return new DropDown(filterMeta, config);
                }
            }
            /// <summary>
            /// Filters for comparing build run contents: a build project and a start and end run
            /// picked through popups.
            /// </summary>
            internal static class Builds {
                internal static class BuildRunContents {
                    /// <summary>
                    /// Both ShowAll and ShowNone are false, so this is the only dropdown in this
                    /// file that offers neither entry and lists only query results.
                    /// </summary>
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            LabelAttribute = "BuildRun.BuildProject",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = false,
                            Query = QueryManager.Reports_Builds_BuildRunContents_BuildProject(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Popup-based picker. Page and QueryPath both name the "SelectStartBuildRun"
                    /// popup and must stay paired. FallBackTo is Last here and First in
                    /// EndBuildRun, so the two pickers are configured with opposite fallbacks.
                    /// </summary>
                    internal static IFilterRenderer StartBuildRun(IFilterMeta filterMeta) {
                        var config = new PopupDropdown.Configuration {
                            Label = "Label'StartBuildRun",
                            Page = "//Widgets/Containers/Popups/BuildRunContentsSelectStartBuildRun",
                            FallBackTo = PopupDropdown.FallBackOption.Last,
                            QueryPath = "//Widgets/Lists/Popups/BuildRunContentsSelectStartBuildRun/SelectList/Query",
                        };
                        return new PopupDropdown(filterMeta, config);
                    }
                    /// <summary>
                    /// Mirror of StartBuildRun for the end run. Its page and query path name the
                    /// "SelectEndBuildRun" popup, and its fallback option is First.
                    /// </summary>
                    internal static IFilterRenderer EndBuildRun(IFilterMeta filterMeta) {
                        var config = new PopupDropdown.Configuration {
                            Label = "Label'EndBuildRun",
                            Page = "//Widgets/Containers/Popups/BuildRunContentsSelectEndBuildRun",
                            FallBackTo = PopupDropdown.FallBackOption.First,
                            QueryPath = "//Widgets/Lists/Popups/BuildRunContentsSelectEndBuildRun/SelectList/Query",
                        };
                        return new PopupDropdown(filterMeta, config);
                    }
                }
            }
            internal static partial class Lists {
                internal static class IterationList {
                    /// <summary>
                    /// Owner filter for the iteration list, built as a member lookup instead of a
                    /// dropdown. ShowUnAssigned is on, and visibility is controlled by the
                    /// "OwnerFilterEnabled" predicate.
                    /// </summary>
                    internal static IFilterRenderer Owner(IFilterMeta filterMeta) {
                        // The configuration type is qualified through the Renderers namespace
                        // prefix rather than a using directive.
                        var config = new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                            Label = "AttributeDefinition'Owner'Iteration",
                            AutoPostBack = true,
                            ShowUnAssigned = true,
                            CoerceAction = CoerceType.OidCollection,
                            VisiblePredicateName = "OwnerFilterEnabled",
                        };
                        return new MemberLookupFilter(filterMeta, config);
                    }
                }
                /// <summary>
                /// Timebox and team dropdowns for the retrospective list. Both are labelled from
                /// Retrospective attribute paths and offer All and None.
                /// </summary>
                internal static class RetrospectiveList {
                    /// <summary>
                    /// The options come from a retrospective-specific timebox query built from
                    /// filterMeta.
                    /// </summary>
                    internal static IFilterRenderer TimeboxDropdown(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            LabelAttribute = "Retrospective.Timebox",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Reports_Lists_RetrospectiveList_TimeboxDropdown(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);
                    }
                    /// <summary>
                    /// Works like TimeboxDropdown, but uses "Retrospective.Team" and the team
                    /// query.
                    /// </summary>
                    internal static IFilterRenderer TeamDropdown(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            LabelAttribute = "Retrospective.Team",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Reports_Lists_RetrospectiveList_TeamDropdown(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                        };
                        return new DropDown(filterMeta, config);

                    }
                }
                /// <summary>
                /// Holds only an owner dropdown, marked Obsolete.
                /// </summary>
                internal static class ScopeList {
                    /// <summary>
                    /// The Obsolete attribute makes any code that references this method get a
                    /// warning. The method itself still builds a working dropdown.
                    /// </summary>
                    [Obsolete]
                    internal static IFilterRenderer Owner(IFilterMeta filterMeta) {
                        // The owner query takes no filterMeta. Visibility uses the same
                        // "OwnerFilterEnabled" predicate as IterationList.Owner.
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Owner'Scope",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Reports_Lists_ScopeList_Filter_Owner(),
                            CoerceAction = CoerceType.OidCollection,
                            VisiblePredicateName = "OwnerFilterEnabled",
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
                /// <summary>
                /// The milestone list has a single date filter.
                /// </summary>
                internal static class MilestoneList {
                    /// <summary>
                    /// Declared as a non-static class, unlike the sibling Filter classes, so it can
                    /// be instantiated even though its only member is static.
                    /// </summary>
                    internal class Filter {
                        /// <summary>
                        /// Inside this method named Date, "new Date" refers to the renderer type,
                        /// because type-name lookup ignores methods. The config sets only a label.
                        /// </summary>
                        internal static IFilterRenderer Date(IFilterMeta filterMeta) {
                            var config = new BaseRenderer.Configuration {
                                Label = "Milestone'Date",
                            };
                            return new Date(filterMeta, config);
                        }
                    }
                }
                /// <summary>
                /// Timebox, team and story status filters for the defect report list.
                /// </summary>
                internal static class DefectList {
                    internal static class Filter {
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Timebox'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Reports_Lists_DefectList_Filter_Timebox(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new DropDown(filterMeta, config);
                        }
                        /// <summary>
                        /// Team filter without ShowEmpty, labelled with the general work-item team
                        /// key.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Team'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Reports_Lists_DefectList_Filter_Team(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new DropDown(filterMeta, config);

                        }
                        /// <summary>
                        /// Uses the same status query as the planning lists. Here the filterMeta
                        /// copy is tagged with "Reports/Lists/DefectList/Filter/Team", which
                        /// mirrors the path of the Team filter in this class.
                        /// </summary>
                        internal static IFilterRenderer StoryStatus(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext("Reports/Lists/DefectList/Filter/Team")),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true,
                            };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }
                /// <summary>
                /// Timebox and member filters for the effort report list.
                /// </summary>
                internal static class EffortList {
                    internal static class Filter {
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Timebox'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Reports_Lists_EffortList_Filter_Timebox(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new DropDown(filterMeta, config);
                        }
                        /// <summary>
                        /// Member lookup that hides the unassigned option (ShowUnAssigned = false).
                        /// It does not set AutoPostBack, unlike IterationList.Owner.
                        /// </summary>
                        internal static IFilterRenderer Member(IFilterMeta filterMeta) {
                            var config = new Renderers.LookupFilterConfiguration.OwnerConfiguration {
                                Label = "AttributeDefinition'Member'Actual",
                                ShowUnAssigned = false,
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new MemberLookupFilter(filterMeta, config);
                        }
                    }
                }
                /// <summary>
                /// Holds only a team filter for the report issue list.
                /// </summary>
                internal static class IssueList {
                    internal static class Filter {
                        /// <summary>
                        /// Same settings as DefectList's team filter, but its options come from the
                        /// issue-list team query.
                        /// </summary>
                        internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Team'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Reports_Lists_IssueList_Filter_Team(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }
                internal static partial class StoryList {
                    internal static partial class Filter {
                        /// <summary>
                        /// Timebox filter for the report story list. It sets All and None, and its
                        /// options come from the story-list timebox query.
                        /// </summary>
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Timebox'Workitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Reports_Lists_StoryList_Filter_Timebox(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                            };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }
            }
        }
    }
}
