/*
 * Turns an IFilterMeta into a ready filter renderer: each method fills a configuration object and
 * returns a new Checkbox, DropDown or other renderer, built from that same filterMeta, as
 * IFilterRenderer. Plain checkbox factories set only a label key and AutoPostBack. Dropdown
 * factories add ShowAll and ShowNone flags, a CoerceAction and, in most cases, a Query that
 * QueryManager builds at the moment the method runs, often from that filterMeta. Nested static
 * classes group the factories for idea pages and for the team room. Nothing is stored between
 * calls: every call allocates its own configuration and renderer, so calls can come in any order.
 */
using System.Collections.Generic;
using System.Configuration;
using ElviRa.Model;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class RendererManager {
        /// <summary>
        /// Plain checkbox with only a label key and AutoPostBack set; most checkbox factories below
        /// have this same two-line shape and differ only in Label, so a new one can copy it and
        /// change the key.
        /// </summary>
        internal static IFilterRenderer ShowClosedItems(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Closed Items", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        /// <summary>
        /// Uses the same configuration as ShowClosedItems, label included, but constructs
        /// ShowClosedAndActiveCheckbox instead of Checkbox, so any difference between the two
        /// filters comes from the renderer type alone. The name after new binds to the renderer
        /// type, not to this method, because object creation requires a type.
        /// </summary>
        internal static IFilterRenderer ShowClosedAndActiveCheckbox(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Closed Items", AutoPostBack = true };
            return new ShowClosedAndActiveCheckbox(filterMeta, config);
        }

        /// <summary>
        /// Unlike the other dropdowns, this one sets no Query and coerces with CommaSeparatedList
        /// rather than OidCollection; ShowAll is on and ShowNone is off.
        /// </summary>
        internal static IFilterRenderer AssetStateDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration { Label = "AssetState", AutoPostBack = true, ShowAll = true, ShowNone = false, CoerceAction = CoerceType.CommaSeparatedList };
            return new AssetStateDropDown(filterMeta, config);
        }

        internal static IFilterRenderer ShowBacklogItems(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Backlog Items", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }
        
        internal static IFilterRenderer TrackedOnly(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Tracked Epics", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        /// <summary>
        /// Supplies its options as a fixed dictionary passed to BasicDropDown instead of a Query,
        /// and leaves CoerceAction unset, so the configuration's default applies.
        /// </summary>
        internal static IFilterRenderer EffectiveAssetState(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration { Label = "AttributeDefinition'EffectiveAssetState", AutoPostBack = true, ShowAll = true, ShowNone = false };
            // Keys are label keys and values are the strings handed over as option values. The
            // collection initializer calls Dictionary.Add, so a repeated key would throw
            // ArgumentException each time this method runs.
            var options = new Dictionary<string, string> {{"RollupState'Future", "0"}, {"RollupState'Active", "64"}, {"RollupState'Closed", "128"}};
            return new BasicDropDown(filterMeta, config, options);
        }

        internal static IFilterRenderer ShowClosedTimebox(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Closed Iterations", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowInactiveMembers(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Inactive Members", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowProtectedMembers(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Only Protected Members", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowDeletedMemberGroups(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Deleted Member Groups", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowCurrentOwners(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Current Owners", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowClosedProjects(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Closed Projects", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowInactiveTeams(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Inactive Teams", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowAllGoals(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show All Goals", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowClosedGoals(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Closed Goals", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowBlocked(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Blocked Items", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        internal static IFilterRenderer ShowTasksAndTests(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Tasks and Tests", AutoPostBack = true };
            return new Checkbox(filterMeta, config);
        }

        /// <summary>
        /// QueryManager.ThemeTree is called here while the configuration is built, with the same
        /// filterMeta the renderer receives, so the query exists before DropDown is constructed;
        /// selections are coerced with OidCollection.
        /// </summary>
        internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Parent'Story",
                AutoPostBack = true, ShowAll = true, ShowNone = true,
                Query = QueryManager.ThemeTree(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Builds exactly the same configuration as ThemeDropdown, ShowNone included. This differs
        /// from the TeamDropdown and TeamDropdownAll pair, where only ShowNone differs, and a
        /// change made to one theme factory is not carried over to the other.
        /// </summary>
        internal static IFilterRenderer ThemeDropdownAll(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Parent'Story",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.ThemeTree(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// NonResetting is set here and on most status dropdowns, while the theme, team, scope and
        /// iteration dropdowns leave it at its default. The options come from the quick-filter
        /// story status query built from filterMeta.
        /// </summary>
        internal static IFilterRenderer StoryStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                AutoPostBack = true, ShowAll = true, ShowNone = true,
                Query = QueryManager.Common_QuickFilter_StoryStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection, NonResetting = true
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// The task status query takes no filterMeta, so its options do not vary with the filter's
        /// metadata; TestStatusDropdown below follows the same pattern with the test status query
        /// and label.
        /// </summary>
        internal static IFilterRenderer TaskStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'Task",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.All_Task_Status(),
                CoerceAction = CoerceType.OidCollection,
                NonResetting = true
            };
            return new DropDown(filterMeta, config);
        }

        internal static IFilterRenderer TestStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'Test",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.All_Test_Status(),
                CoerceAction = CoerceType.OidCollection,
                NonResetting = true
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Reuses the query from StoryStatusDropdown, so both offer the same options, but its label
        /// key names the Parent.Status attribute of Task instead of Status on PrimaryWorkitem.
        /// </summary>
        internal static IFilterRenderer SecondaryStoryStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Parent.Status'Task",
                AutoPostBack = true, ShowAll = true, ShowNone = true,
                Query = QueryManager.Common_QuickFilter_StoryStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection, NonResetting = true
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Builds a member lookup rather than a dropdown, using OwnerConfiguration. ShowUnAssigned
        /// is on, selections are coerced with OidCollection, and the bare predicate name
        /// OwnerFilterEnabled is passed on unchanged through VisiblePredicateName.
        /// </summary>
        internal static IFilterRenderer OwnerLookupAll(IFilterMeta filterMeta) {
            var config = new LookupFilterConfiguration.OwnerConfiguration {
                Label = "Dropdown'Owner",
                AutoPostBack = true,
                ShowUnAssigned = true,
                CoerceAction = CoerceType.OidCollection,
                VisiblePredicateName = "OwnerFilterEnabled"
            };
            return new MemberLookupFilter(filterMeta, config);
        }

        /// <summary>
        /// Sets LabelAttribute to an attribute path instead of a Label key, and keeps ShowNone off;
        /// TeamDropdownAll below is identical except that ShowNone is on.
        /// </summary>
        internal static IFilterRenderer TeamDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                LabelAttribute = "Workitem.Team",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = false,
                Query = QueryManager.Team(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        internal static IFilterRenderer TeamDropdownAll(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                LabelAttribute = "Workitem.Team",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.Team(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// The scope query takes no filterMeta. DisplayDefault is set only here among these
        /// factories, and ShowNone is off.
        /// </summary>
        internal static IFilterRenderer ScopeDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                LabelAttribute = "Workitem.Scope",
                AutoPostBack = true, ShowAll = true, ShowNone = false,
                Query = QueryManager.Scope(),
                CoerceAction = CoerceType.OidCollection,
                DisplayDefault = true
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Iteration options come from QueryManager.Timebox with no filterMeta, unlike
        /// TeamRoom.Iteration further down, which builds its query from filterMeta and turns
        /// ShowAll off.
        /// </summary>
        internal static IFilterRenderer IterationDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Timebox'Story",
                AutoPostBack = true, ShowAll = true,
                ShowNone = true,
                Query = QueryManager.Timebox(),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// The member label query takes no arguments; ShowAll and ShowNone are both on.
        /// </summary>
        internal static IFilterRenderer MemberLabelDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'MemberLabels'Member",
                AutoPostBack = true, ShowAll = true,ShowNone = true,
                Query = QueryManager.MemberLabel(),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// The search status factories from here on share one label key and differ mainly in which
        /// QueryManager search query, built from filterMeta, supplies the options; of these, only
        /// the regression test factory uses another label and sets NonResetting.
        /// </summary>
        internal static IFilterRenderer SearchStoryStatusDropdown(IFilterMeta filterMeta)
        {
            var config = new AbstractDropDown.Configuration
            {
                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                AutoPostBack = true, ShowAll = true, ShowNone = true,
                Query = QueryManager.SearchFilterStoryStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        internal static IFilterRenderer SearchEpicStatusDropdown(IFilterMeta filterMeta)
        {
            var config = new AbstractDropDown.Configuration 
            { 
                Label = "AttributeDefinition'Status'PrimaryWorkitem", 
                AutoPostBack = true, ShowAll = true, ShowNone = true, 
                Query = QueryManager.SearchFilterEpicStatus(filterMeta), 
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        internal static IFilterRenderer SearchDefectStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.SearchFilterDefectStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        internal static IFilterRenderer SearchTestSetStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.SearchFilterTestSetStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Uses its own label key and sets NonResetting, which the other search status dropdowns
        /// above leave unset.
        /// </summary>
        internal static IFilterRenderer SearchRegressionTestStatusDropdown(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'Status'RegressionTest",
                AutoPostBack = true,
                ShowAll = true,
                ShowNone = true,
                Query = QueryManager.SearchRegressionTestStatus(filterMeta),
                CoerceAction = CoerceType.OidCollection,
                NonResetting = true
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// Sets only Label, Query and CoerceAction, so AutoPostBack, ShowAll and ShowNone keep
        /// whatever defaults AbstractDropDown.Configuration gives them; it is the only dropdown
        /// here that does not set AutoPostBack to true.
        /// </summary>
        internal static IFilterRenderer StrategicThemesLevel(IFilterMeta filterMeta) {
            var config = new AbstractDropDown.Configuration {
                Label = "AttributeDefinition'StrategicThemes.Level'Epic",
                Query = QueryManager.StrategicThemesLevel(filterMeta),
                CoerceAction = CoerceType.OidCollection
            };
            return new DropDown(filterMeta, config);
        }

        /// <summary>
        /// ClientCheckboxFilter is given only the ThresholdExceededConfiguration built below. That
        /// configuration sets ShouldNotRefreshBoardOnApplyFilter and names a script callback to run
        /// when the filter is applied.
        /// </summary>
        internal static IFilterRenderer StoryboardThresholdExceeded(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Threshold Exceeded", AutoPostBack = true };
            // The callback is held as a string of script text, so the compiler does not check it;
            // renaming the script function or its parameters values, operation and gadgetID has to
            // be done here by hand.
            var filterOptions = new CheckBoxFilterConfiguration.ThresholdExceededConfiguration {
                ShouldNotRefreshBoardOnApplyFilter = true, 
                CallbackFunctionOnApplyFilter = "V1Next.Gadgets.Storyboard.ThresholdExceededFilterHandler(values, operation, gadgetID)",
                VisiblePredicateName = "//Predicates/StoryBoard/IsCardAgingEnabled"
            };
            return new ClientCheckboxFilter(filterMeta, filterOptions);
        }

        /// <summary>
        /// Sets only VisiblePredicateName, with the epic board path, leaving
        /// ShouldNotRefreshBoardOnApplyFilter and the callback at their defaults, unlike the
        /// storyboard version above.
        /// </summary>
        internal static IFilterRenderer EpicboardThresholdExceeded(IFilterMeta filterMeta) {
            var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Threshold Exceeded", AutoPostBack = true };
            // The visibility predicate is a path string here and in the storyboard factory,
            // whereas OwnerLookupAll passes a bare name; each value goes to its configuration
            // unchanged.
            var filterOptions = new CheckBoxFilterConfiguration.ThresholdExceededConfiguration { VisiblePredicateName = "//Predicates/EpicBoard/IsCardAgingEnabled" };
            return new ClientCheckboxFilter(filterMeta, filterOptions);
        }

        /// <summary>
        /// Groups the idea-related factories in nested static classes whose nesting matches the
        /// QueryManager names they call, such as Ideas_IdeaList_Status for Ideas.IdeaList.Status;
        /// callers reach them through that full path.
        /// </summary>
        internal static class Ideas {
            internal static IFilterRenderer ShowInappropriate(IFilterMeta filterMeta) {
                var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Inappropriate Ideas", AutoPostBack = true };
                return new Checkbox(filterMeta, config);
            }

            internal static class IdeaList {
                /// <summary>
                /// Status and Category set NonResetting while Forum does not; the Status query
                /// takes no arguments, while the Category and Forum queries are built from
                /// filterMeta.
                /// </summary>
                internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Status'Idea",
                        AutoPostBack = true, ShowAll = true, ShowNone = false,
                        Query = QueryManager.Ideas_IdeaList_Status(),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    return new DropDown(filterMeta, config);
                }

                internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Category'Idea",
                        AutoPostBack = true, ShowAll = true, ShowNone = false,
                        Query = QueryManager.Ideas_IdeaList_Category(filterMeta),
                        CoerceAction = CoerceType.OidCollection,
                        NonResetting = true
                    };
                    return new DropDown(filterMeta, config);
                }

                internal static IFilterRenderer Forum(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Forum'Idea",
                        AutoPostBack = true, ShowAll = true, ShowNone = false,
                        Query = QueryManager.Ideas_IdeaList_Forum(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, config);
                }
            }

            internal static class IdeaUserList {
                internal static IFilterRenderer ShowSuspended(IFilterMeta filterMeta) {
                    var config = new BaseRenderer.Configuration { Label = "Checkbox'Show Suspended IdeaUsers", AutoPostBack = true };
                    return new Checkbox(filterMeta, config);
                }
            }

            internal static class BaseAssetIdeaList {
                internal static class Assign {
                    /// <summary>
                    /// Same settings as the IdeaList factories but with the Assign queries; here
                    /// the Status and Forum queries take no arguments and only the Category query
                    /// uses filterMeta.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Status'Idea",
                            AutoPostBack = true, ShowAll = true, ShowNone = false,
                            Query = QueryManager.Ideas_BaseAssetIdeaList_Assign_Status(),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Category'Idea",
                            AutoPostBack = true, ShowAll = true, ShowNone = false,
                            Query = QueryManager.Ideas_BaseAssetIdeaList_Assign_Category(filterMeta),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, config);
                    }

                    internal static IFilterRenderer Forum(IFilterMeta filterMeta) {
                        var config = new AbstractDropDown.Configuration {
                            Label = "AttributeDefinition'Forum'Idea",
                            AutoPostBack = true, ShowAll = true, ShowNone = false,
                            Query = QueryManager.Ideas_BaseAssetIdeaList_Assign_Forum(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, config);
                    }
                }
            }

            internal static class IdeaRelationships {
                internal static class IdeaStoriesList {
                    internal static class Assign {
                        /// <summary>
                        /// Same configuration as the top-level ThemeDropdown except for the query,
                        /// which is the idea-stories assign theme query built from filterMeta.
                        /// </summary>
                        internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta) {
                            var config = new AbstractDropDown.Configuration {
                                Label = "AttributeDefinition'Parent'Story",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Ideas_IdeaRelationships_IdeaStoriesList_Assign_ThemeDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, config);
                        }
                    }
                }
            }
        }

        internal static partial class TeamRoom {
            /// <summary>
            /// The only factory here that sets ShowAll to false; ShowNone is off as well, and the
            /// query is the team room iteration query built from filterMeta.
            /// </summary>
            internal static IFilterRenderer Iteration(IFilterMeta filterMeta) {
                var config = new AbstractDropDown.Configuration {
                    Label = "AttributeDefinition'Timebox'Story",
                    AutoPostBack = true,
                    ShowAll = false,
                    ShowNone = false,
                    Query = QueryManager.TeamRoom_Iteration(filterMeta),
                    CoerceAction = CoerceType.OidCollection
                };
                return new DropDown(filterMeta, config);
            }

            internal static class ListView {
                /// <summary>
                /// Takes its theme options from the planning iteration tracking task and test list
                /// query rather than a team room query, so a change to that query also changes this
                /// filter.
                /// </summary>
                internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Parent'Story",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.Planning_IterationTracking_TaskTestList_Filter_Theme(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, config);
                }

                /// <summary>
                /// Uses the team-context variant of the quick-filter story status query and, like
                /// StoryStatusDropdown, sets NonResetting.
                /// </summary>
                internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                    var config = new AbstractDropDown.Configuration {
                        Label = "AttributeDefinition'Status'PrimaryWorkitem",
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
                /// AssetTypes is a single comma-separated string with no spaces; TaskTestAssetType
                /// below builds the same AssetType renderer with another label and the list
                /// Task,Test.
                /// </summary>
                internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                    var config = new AssetType.Configuration {
                        Label = "Label'Workitem Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Story,Defect,TestSet"
                    };
                    return new AssetType(filterMeta, config);
                }

                internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                    var config = new AssetType.Configuration {
                        Label = "Label'Task and Test Filter",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = false,
                        AssetTypes = "Task,Test"
                    };
                    return new AssetType(filterMeta, config);
                }
            }
        }
    }
}
