/*
 * Builds the filter controls for planning room, admin, build run, common, detail, dropdown and
 * home screens. Each factory method takes an IFilterMeta and fills in a configuration object with
 * a label key, post-back and option flags, and either a query or an asset-type list. It then
 * passes that configuration, together with the same filterMeta, to a renderer constructor:
 * DropDown, ListRelationDropDown, the AssetType picker, Checkbox, Date or MemberLookupFilter. The
 * methods share no state and can be called in any order. Any query is built eagerly inside the
 * factory, before the renderer exists. The one input read from outside the arguments is a user
 * setting resolved in DependencyBoard.Epic.Team.
 */
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Web;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    static partial class RendererManager {
        internal static partial class PlanningRoom {
            internal static partial class Roadmapping {
                /// <summary>
                /// Roadmapping epic-category dropdown. Its options come from the epic-category
                /// quick-filter query built for this filterMeta. CoerceType.OidCollection is passed
                /// as the coercion setting for the chosen values.
                /// </summary>
                internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                    // This sets ShowEmpty but leaves NonResetting unset, the reverse of the
                    // roadmapping Status dropdown below. The two epic dropdowns are otherwise
                    // configured alike, so a change to one flag set does not carry over to the
                    // other.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Category'Epic",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        ShowEmpty = true,
                        Query = QueryManager.Common_QuickFilter_EpicCategory(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    // The same filterMeta feeds both the query builder above and the renderer, so
                    // the dropdown and its option query are built from one filter definition.
                    return new DropDown(filterMeta, configuration);
                }
                /// <summary>
                /// Colour-by selector. It uses ListRelationDropDown instead of DropDown and sets no
                /// Query. The configuration instead names the asset type "Epic" and selects the
                /// single-value mode, so it is the counterpart of GroupBy with one choice.
                /// </summary>
                internal static IFilterRenderer ColorBy(IFilterMeta filterMeta) {
                    var configuration = new ListRelationDropDown.Configuration {
                        Label = "Roadmapping'Filter'ColorByAttributes",
                        AutoPostBack = true,
                        OnAssetType = "Epic",
                        Mode = ListRelationDropDown.Mode.SingleValue
                    };
                    // Only the two-argument constructor is used here. GroupBy below uses the
                    // three-argument overload to add whitelist paths.
                    return new ListRelationDropDown(filterMeta, configuration);
                }
                /// <summary>
                /// Group-by selector for epics. It is configured for multi-value plus whitelist
                /// mode and receives two sources of allowed entries: a GroupByWhiteList instance in
                /// the configuration and an array of extra attribute paths passed as the third
                /// constructor argument.
                /// </summary>
                internal static IFilterRenderer GroupBy(IFilterMeta filterMeta) {
                    // ShowNone is set here, whereas ColorBy leaves it at its default. ShowAll is
                    // not set for either list-relation dropdown, unlike the plain DropDown filters
                    // in this file.
                    var configuration = new ListRelationDropDown.Configuration {
                        Label = "Roadmapping'Filter'GroupByAttributes",
                        AutoPostBack = true,
                        OnAssetType = "Epic",
                        Mode = ListRelationDropDown.Mode.MultiValuePlusWhitelist,
                        WhiteList = new GroupByWhiteList(),
                        ShowNone = true
                    };
                    // These entries are written as paths rooted at "Epic.", some using a colon
                    // form. The last two name the same OKR relations that GroupByWhiteList matches
                    // by bare name, "AlignedOkrs:OkrObjective" and "AlignedOkrs:KeyResult", so the
                    // two lists overlap.
                    var additionalWhitelist = new[] {"Epic.Scope.PlanningLevel", "Epic.StrategicThemes.Level", "Epic.AlignedOkrs:OkrObjective", "Epic.AlignedOkrs:KeyResult"};
                    // A new array is created on every call, so callers never share or mutate one
                    // instance of the extra whitelist.
                    return new ListRelationDropDown(filterMeta, configuration, additionalWhitelist);
                }
                /// <summary>
                /// Roadmapping epic-status dropdown. It is built like Category but uses the
                /// epic-status query, omits ShowEmpty and sets NonResetting.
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
                /// Whitelist predicate handed to the GroupBy configuration. It holds no state, so a
                /// fresh instance per call behaves the same as a shared one.
                /// </summary>
                internal class GroupByWhiteList : ElviRa.FilterableRepositories.IMatchA<IAttributeDefinition> {
                    /// <summary>
                    /// Returns true for exactly six attribute names and false for anything else,
                    /// including names that merely contain one of them.
                    /// </summary>
                    public bool IsAMatch(IAttributeDefinition item) {
                        // The names are compared with string ==, which is ordinal and
                        // case-sensitive. "Team" matches, while "team" or "Epic.Team" do not. A
                        // null item throws a NullReferenceException, and a null Name fails all six
                        // comparisons and returns false.
                        return item.Name == "StrategicThemes" || item.Name == "Team" || item.Name == "Scope" ||
                            item.Name == "PlannedRelease" || item.Name == "AlignedOkrs:OkrObjective" || item.Name == "AlignedOkrs:KeyResult";
                    }
                }
            }
            /// <summary>
            /// Issue-list filters for the planning room. The single Team dropdown draws its options
            /// from a query specific to the issue list.
            /// </summary>
            internal static class IssueList {
                internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                    // The flags match the other team dropdowns except that ShowEmpty is not set,
                    // unlike ReleaseSchedulingList.Team and the DependencyBoard epic team filters.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "Dropdown'Team",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningRoom_IssueList_Filter_Team(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
            }
            /// <summary>
            /// Release scheduling list filters: four query-backed dropdowns (timebox, team, theme
            /// and status), an asset-type picker and a hide-epics checkbox.
            /// </summary>
            internal static class ReleaseSchedulingList {
                internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                    // The timebox dropdown is labelled with the story Timebox attribute key, and
                    // its options come from the release scheduling timebox query for this
                    // filterMeta.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Timebox'Story",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningRoom_ReleaseSchedulingList_Timebox(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
                internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                    // Within this group, Team is the only dropdown that sets ShowEmpty.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Team'Story",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        ShowEmpty = true,
                        Query = QueryManager.PlanningRoom_ReleaseSchedulingList_Team(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
                internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                    // The label is the story Parent attribute key even though the method is named
                    // Theme. The options come from the release scheduling theme query.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Parent'Story",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningRoom_ReleaseSchedulingList_Theme(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
                /// <summary>
                /// The status dropdown does not use its own filterMeta for the query. See the next
                /// comment.
                /// </summary>
                internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                    // The status query is built from filterMeta.WithContext with the release
                    // scheduling team path, not from filterMeta directly. The shared scope-or-team
                    // story-status query therefore receives that team context, while the renderer
                    // below is still given the original filterMeta.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Status'PrimaryWorkitem",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext(@"PlanningRoom/ReleaseSchedulingList/Team")),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    return new DropDown(filterMeta, configuration);
                }
                /// <summary>
                /// This asset-type picker takes its type list from a resolver at call time instead
                /// of a fixed string like the other AssetType factories in this file.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                    // LoadValue runs while the configuration is being built, so the list is fixed
                    // for the lifetime of this renderer. ShowNone is explicitly false.
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = ResolverManager.PlanningRoom.ReleaseSchedulingList.DefaultAssetTypes(filterMeta).LoadValue()
                    };
                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
                /// <summary>
                /// The hide-epics checkbox carries only a label and post-back. It has no query and
                /// no coercion setting, unlike the dropdowns beside it.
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
            /// RemoveMember and AddMember expose the same pair of filters. They differ only in
            /// which member-group query they call, and both Project filters call the same
            /// PlanningRoom_Project query.
            /// </summary>
            internal static class RemoveMember {
                internal static class Filter {
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        // The member-group query takes no filterMeta, so its options do not depend
                        // on the filter definition. ShowNone is false, so the configuration
                        // requests no none entry.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'MemberLabels'Member",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.PlanningRoom_RemoveMember_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                    internal static IFilterRenderer Project(IFilterMeta filterMeta) {
                        // The project dropdown is labelled with the scope-name attribute key. The
                        // parameterless PlanningRoom_Project query is shared with
                        // AddMember.Filter.Project.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Scope.Name",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.PlanningRoom_Project(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
            }
            internal static class AddMember {
                internal static class Filter {
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        // This is identical to RemoveMember.Filter.MemberGroup except for the
                        // query method, PlanningRoom_AddMember_MemberGroup.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'MemberLabels'Member",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.PlanningRoom_AddMember_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                    internal static IFilterRenderer Project(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Scope.Name",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.PlanningRoom_Project(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
            }
            /// <summary>
            /// Dependency board filters, split into backlog work-item filters and epic filters.
            /// </summary>
            internal static class DependencyBoard {
                internal static class BackLog {
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // The asset types are a fixed comma-separated string with no spaces:
                        // "Story,Defect,TestSet".
                        var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                    }
                    internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                        // The backlog priority and status dropdowns both set NonResetting and use
                        // shared quick-filter queries built from this filterMeta.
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
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // The label uses the Workitem status key, but the options come from the
                        // story-status quick-filter query.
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
                internal static class Epic {
                    /// <summary>
                    /// Category is declared public while its siblings are internal. Because every
                    /// enclosing class is internal, it is still reachable only inside this
                    /// assembly.
                    /// </summary>
                    public static IFilterRenderer Category(IFilterMeta filterMeta) {
                        // The label uses the PrimaryWorkitem category key while the query is the
                        // epic-category one. Roadmapping.Category pairs the same query with an
                        // Epic label and no NonResetting flag.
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
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // Same shape as Category above, with the epic-status query. NonResetting
                        // is set, as in Roadmapping.Status.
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
                    /// The team filter's label depends on a per-user tree-view setting that is read
                    /// each time this factory runs.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        // The setting is inverted: when UseClassicEpicTree is false, isNewTreeView
                        // is true.
                        var isNewTreeView = !ServiceLocator.Locator.Resolve<IUserSettingsService>().UseClassicEpicTree;
                        // With UseClassicEpicTree true, isNewTreeView is false and the label
                        // becomes "AttributeDefinition'Team'Story". With it false, the label is
                        // "AttributeDefinition'Teams'Workitem". The query and flags below do not
                        // change.
                        var attributeName = isNewTreeView ? "AttributeDefinition'Teams'Workitem" : "AttributeDefinition'Team'Story";
                        // The options come from the iteration-common team query for this
                        // filterMeta, whichever label was picked.
                        var configuration = new AbstractDropDown.Configuration {
                            Label = attributeName,
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_IterationCommon_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };

                        return new DropDown(filterMeta, configuration);
                    }
                    /// <summary>
                    /// TargetTeam uses a fixed epic Team label and the general QueryManager.Team
                    /// query. Its flags match Team above, including ShowEmpty.
                    /// </summary>
                    internal static IFilterRenderer TargetTeam(IFilterMeta filterMeta) {
                        var attributeLabel = "AttributeDefinition'Team'Epic";
                        var configuration = new AbstractDropDown.Configuration {
                            Label = attributeLabel,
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
        /// Admin screen filters: three member-group dropdowns backed by distinct parameterless
        /// queries, three show-closed or show-inactive checkboxes, a planning-level dropdown, an
        /// owner lookup and a publication author dropdown.
        /// </summary>
        internal static class Admin {
            internal static class BuildProjectList {
                internal static IFilterRenderer Closed(IFilterMeta filterMeta) {
                    // The checkbox sets only a label key and post-back, so nothing is queried to
                    // build it.
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Checkbox'Show Inactive BuildProjects",
                        AutoPostBack = true
                    };

                    return new Checkbox(filterMeta, configuration);
                }
            }
            internal static class MemberRoleList {
                /// <summary>
                /// ShowNone is false, and the query takes no filterMeta, matching the other admin
                /// member-group dropdowns.
                /// </summary>
                internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'MemberLabels'Member",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = QueryManager.Admin_MemberRoleList_MemberGroup(),
                        CoerceAction = CoerceType.OidCollection
                    };

                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class ProjectList {
                /// <summary>
                /// Same label and flags as Common.Scope.PlanningLevel, but the options come from
                /// QueryManager.PlanningLevel instead of Common_Scope_PlanningLevel.
                /// </summary>
                internal static IFilterRenderer PlanningLevel(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'PlanningLevel",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.PlanningLevel(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };

                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class ProjectMemberList {
                internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'MemberLabels'Member",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = QueryManager.Admin_ProjectMemberList_MemberGroup(),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class ProjectRoleByMemberList {
                internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'MemberLabels'Member",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = QueryManager.Admin_ProjectRoleByMemberList_MemberGroup(),
                        CoerceAction = CoerceType.OidCollection
                    };

                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class PermittedApplicationList {
                /// <summary>
                /// Revoked-apps checkbox, configured like the other show-closed checkboxes with
                /// only a label and post-back.
                /// </summary>
                internal static IFilterRenderer Closed(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Checkbox'Show Revoked Apps",
                        AutoPostBack = true
                    };
                    return new Checkbox(filterMeta, configuration);
                }
                /// <summary>
                /// The owner lookup uses MemberLookupFilter with OwnerConfiguration. ShowUnAssigned
                /// is false and no label is set here, so the label is whatever OwnerConfiguration
                /// supplies by default.
                /// </summary>
                internal static IFilterRenderer ShowOwner(IFilterMeta filterMeta) {
                    var configuration = new LookupFilterConfiguration.OwnerConfiguration {
                        ShowUnAssigned = false,
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new MemberLookupFilter(filterMeta, configuration);
                }
            }
            internal static class Publication {
                /// <summary>
                /// The author dropdown builds its query inline from a QueryManager.Configuration of
                /// string tokens instead of calling a named QueryManager method.
                /// </summary>
                internal static IFilterRenderer Author(IFilterMeta filterMeta) {
                    // The tokens select Member assets with ID and Nickname columns, ordered by
                    // "+Member.Nickname", with Scope given as the ignore-context token and
                    // "Member.Publications" as the Filter2 token.
                    var queryConfiguration = new QueryManager.Configuration {
                        AssetTypeToken = "Member",
                        ColumnSelectionToken = "Member.ID,Member.Nickname",
                        OrderByToken = "+Member.Nickname",
                        IgnoreContextToken = @"Scope",
                        Filter2Token = "Member.Publications"
                    };
                    // CreateQuery is called once, while the configuration is initialised, so the
                    // query is fixed when the factory returns.
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Author'Publication",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        Query = queryConfiguration.CreateQuery(),
                        CoerceAction = CoerceType.OidCollection
                    };

                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class ScheduleList {
                internal static class Filter {
                    /// <summary>
                    /// Show-closed checkbox for the schedule list, nested one level deeper under a
                    /// Filter class.
                    /// </summary>
                    internal static IFilterRenderer ShowClosed(IFilterMeta filterMeta) {
                        var configuration = new BaseRenderer.Configuration {
                            Label = "Checkbox'Show Closed Schedules",
                            AutoPostBack = true
                        };

                        return new Checkbox(filterMeta, configuration);
                    }
                }
            }
        }
        /// <summary>
        /// Start and end date filters for choosing the end build run. Neither Date renderer sets
        /// AutoPostBack, unlike every checkbox and dropdown in this file.
        /// </summary>
        internal static class BuildRunContentsSelectEndBuildRun {
            internal static class SelectList {
                internal static IFilterRenderer StartDate(IFilterMeta filterMeta) {
                    // Only a label key is set, so any other option takes the value the
                    // configuration starts with.
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Label'StartDate"
                    };

                    return new ElviRa.Web.Filters.Renderers.Date(filterMeta, configuration);
                }
                

                internal static IFilterRenderer EndDate(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Label'EndDate"
                    };

                    return new ElviRa.Web.Filters.Renderers.Date(filterMeta, configuration);
                }
            }
        }
        /// <summary>
        /// This mirrors BuildRunContentsSelectEndBuildRun exactly, and the two classes build
        /// identical renderers.
        /// </summary>
        internal static class BuildRunContentsSelectStartBuildRun {
            internal static class SelectList {
                internal static IFilterRenderer StartDate(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Label'StartDate"
                    };

                    return new ElviRa.Web.Filters.Renderers.Date(filterMeta, configuration);
                }


                internal static IFilterRenderer EndDate(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Label'EndDate"
                    };

                    return new ElviRa.Web.Filters.Renderers.Date(filterMeta, configuration);
                }
            }
        }
        internal static class Common {
            internal static class Scope {
                /// <summary>
                /// Scope planning-level dropdown backed by the Common_Scope_PlanningLevel query for
                /// this filterMeta.
                /// </summary>
                internal static IFilterRenderer PlanningLevel(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'PlanningLevel",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.Common_Scope_PlanningLevel(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };

                    return new DropDown(filterMeta, configuration);
                }
            }
        }
        internal static class Details {
            internal static class TaskTestList {
                /// <summary>
                /// Task and test picker. The trailing comma after AssetTypes is legal in a C#
                /// object initializer and has no effect.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Task,Test",
                    };

                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
            }
        }
        /// <summary>
        /// Dropdown-related filters: a schedule-for-parent-scope checkbox and four parent
        /// asset-type pickers. TaskParent, TaskTemplateParent and TestTemplateParent allow
        /// "Story,Defect", while TestParent adds TestSet and Epic.
        /// </summary>
        internal static class DropDowns {
            internal static class ScopeSchedule {
                internal static IFilterRenderer ScheduleForParentScope(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Checkbox'Show Schedule For Parent Scope",
                        AutoPostBack = true
                    };

                    return new Checkbox(filterMeta, configuration);
                }
            }
            internal static class TaskParent {
                internal static IFilterRenderer AssetTypeDropdown(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect"
                    };

                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
            }
            internal static class TaskTemplateParent {
                internal static IFilterRenderer AssetTypeDropdown(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect"
                    };

                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
            }
            internal static class TestParent {
                internal static IFilterRenderer AssetTypeDropdown(IFilterMeta filterMeta) {
                    // TestParent is the only parent picker here whose list includes Epic.
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect,TestSet,Epic"
                    };

                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
            }
            internal static class TestTemplateParent {
                internal static IFilterRenderer AssetTypeDropdown(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Renderers.AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect"
                    };

                    return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, configuration);
                }
            }
        }
        internal static class MyHome {
            internal static class Defects {
                /// <summary>
                /// The defect timebox dropdown is labelled with the Defect Timebox key, and its
                /// options come from the home-screen defects timebox query.
                /// </summary>
                internal static IFilterRenderer TimeboxDropdown(IFilterMeta filterMeta) {
                    var configuration = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Timebox'Defect",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.MyHome_Defects_TimeboxDropdown(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, configuration);
                }
            }
            internal static class MessageReceipts {
                /// <summary>
                /// Archived-messages checkbox, with only a label and post-back.
                /// </summary>
                internal static IFilterRenderer Closed(IFilterMeta filterMeta) {
                    var configuration = new BaseRenderer.Configuration {
                        Label = "Checkbox'Show Archived Messages",
                        AutoPostBack = true
                    };

                    return new Checkbox(filterMeta, configuration);
                }
            }
            internal static class Summary {
                internal static class Owner {
                    /// <summary>
                    /// Home-screen owner lookup. Beyond coercion and the owners label, it passes a
                    /// visibility predicate name and a script name as plain strings. ShowUnAssigned
                    /// is not set, so it keeps the configuration's starting value, unlike
                    /// Admin.PermittedApplicationList.ShowOwner, which sets it to false.
                    /// </summary>
                    internal static IFilterRenderer Selector(IFilterMeta filterMeta) {
                        var configuration = new LookupFilterConfiguration.OwnerConfiguration {
                            CoerceAction = CoerceType.OidCollection,
                            VisiblePredicateName = "License/MyWorkOwnersFilterLicensed&OwnerFilterEnabled",
                            ScriptName = "V1Next.Common.Filters.MyWorkOwnerLookupFilter",
                            Label = "AttributeDefinition'Owners'Workitem"
                        };

                        return new MemberLookupFilter(filterMeta, configuration);
                    }
                }
                internal static class Workitems {
                    /// <summary>
                    /// The theme dropdown uses the story Parent label, the same as
                    /// ReleaseSchedulingList.Theme, with a home-screen workitems theme query.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.MyHome_Summary_Summary_Workitems_Theme_DropDown(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                    /// <summary>
                    /// The status dropdown sets NonResetting and takes its options from the
                    /// home-screen work story-status quick-filter query.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var configuration = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.MyHome_MyWork_QuickFilter_StoryStatus(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, configuration);
                    }
                }
            }
        }
    }
}
