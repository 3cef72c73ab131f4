/*
 * Builds the filter controls for iteration-level planning screens. Each static factory takes an
 * IFilterMeta, fills in one configuration object and returns a new renderer that holds both. The
 * nested static classes follow the screen and list a filter belongs to, so a caller reaches a
 * factory by a dotted path such as Planning.IterationCommon.Filter.Team. Drop-down factories pair
 * an AbstractDropDown.Configuration with a query from QueryManager, asset-type factories pair an
 * AssetTypeRenderer.Configuration with a comma-separated list of type names, and one factory
 * returns a Checkbox. Nothing is stored between calls, so the factories can be called in any order
 * and any number of times.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;
using AssetTypeRenderer = ElviRa.Web.Filters.Renderers.AssetType;

namespace ElviRa.Web.Util.Filters {
	internal static partial class RendererManager {
        internal static partial class Planning {
            /// <summary>
            /// Filters for the iteration burndown: an iteration picker and a team picker. Each gets
            /// its own QueryManager query built from the same filterMeta that is later handed to
            /// the DropDown.
            /// </summary>
            internal static class IterationBurndown {
                /// <summary>
                /// Sets ShowNone but does not set ShowAll, so ShowAll keeps whatever value the
                /// configuration type gives it. The Timebox'Story label key is shared with the
                /// iteration pickers in IterationCommon.Filter, SchedulingList and ContentList,
                /// although each of those uses a different query and different ShowAll and ShowNone
                /// choices.
                /// </summary>
                internal static IFilterRenderer Iteration(IFilterMeta filterMeta) {
                    // AutoPostBack is true here, as it is in every factory in this file.
                    // CoerceAction is OidCollection, as it is in every drop-down here. A filter
                    // that changes either setting would be the only one in the file that differs.
                    AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                        Label = "AttributeDefinition'Timebox'Story",
                        AutoPostBack = true,
                        ShowNone = true,
                        Query = QueryManager.Planning_IterationBurndown_Iteration(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    // The object is created fresh with new on every call, so two calls never
                    // return the same renderer instance and never share a configuration object.
                    return new DropDown(filterMeta, filterConfig);
                }

                /// <summary>
                /// Same shape as Iteration, but it also sets ShowAll. It does not set ShowEmpty,
                /// unlike the Team filters in IterationCommon.Filter, SchedulingList and
                /// ContentList, which all add ShowEmpty = true.
                /// </summary>
                internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                    AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                        Label = "AttributeDefinition'Team'Story",
                        AutoPostBack = true,
                        ShowAll = true,
                        ShowNone = true,
                        Query = QueryManager.Planning_IterationBurndown_Team(filterMeta),
                        CoerceAction = CoerceType.OidCollection
                    };
                    return new DropDown(filterMeta, filterConfig);
                }
            }

            /// <summary>
            /// Groups the filters for the retrospectives list, the two close-iteration lists and
            /// the retro-planner issue quick-add.
            /// </summary>
            internal static class Adapting {
                internal static class RetrospectivesList {
                    /// <summary>
                    /// Labelled with the Timebox attribute of Retrospective rather than Story. It
                    /// turns on both ShowAll and ShowNone, so it differs from
                    /// IterationCommon.Filter.Iteration, which turns both off.
                    /// </summary>
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Timebox'Retrospective",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_Adapting_RetrospectivesList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                }
                /// <summary>
                /// ClosedItemsList and OpenItemsList build the same settings for AssetType,
                /// TaskTestAssetType and Status, down to the label keys. Only Theme differs,
                /// because each list has its own QueryManager Theme query. An edit to a shared
                /// filter in one list leaves the two lists out of step unless it is repeated in the
                /// other.
                /// </summary>
                internal static class CloseIteration {
                    internal static class ClosedItemsList {
                        /// <summary>
                        /// Offers Story, Defect and TestSet as a single comma-separated string with
                        /// no spaces. ShowAll is on and ShowNone is off, the same pairing used by
                        /// every AssetTypeRenderer factory in this file.
                        /// </summary>
                        internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                            AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                Label = "Label'Workitem Filter",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                AssetTypes = "Story,Defect,TestSet"
                            };
                            // The asset-type renderer gets no Query or CoerceAction; its choices
                            // come only from the AssetTypes string set above.
                            return new AssetTypeRenderer(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Companion to AssetType that offers Task and Test instead. Unlike
                        /// SchedulingList.TaskTestAssetType, it sets no DisabledPredicateName.
                        /// </summary>
                        internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                            AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                Label = "Label'Task and Test Filter",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                AssetTypes = "Task,Test"
                            };
                            return new AssetTypeRenderer(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// The Parent'Story label is used by every Theme filter in this file. Only
                        /// the query changes, and here it is the closed-items Theme query.
                        /// </summary>
                        internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "AttributeDefinition'Parent'Story",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Options come from the shared Common_QuickFilter_TeamContext_StoryStatus
                        /// query. The same query feeds OpenItemsList.Status and the Status filters
                        /// of the StoryBoard, TaskBoard and TestBoard. NonResetting = true is set
                        /// only on the Status and Priority filters in this file, and on every one
                        /// of them.
                        /// </summary>
                        internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                    }
                    /// <summary>
                    /// Mirrors ClosedItemsList: every factory here has a twin there with the same
                    /// settings, except Theme.
                    /// </summary>
                    internal static class OpenItemsList {
                        /// <summary>
                        /// Same settings as ClosedItemsList.AssetType: Story, Defect and TestSet,
                        /// with ShowAll on and ShowNone off.
                        /// </summary>
                        internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                            AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                Label = "Label'Workitem Filter",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                AssetTypes = "Story,Defect,TestSet"
                            };
                            return new AssetTypeRenderer(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Same as ClosedItemsList.TaskTestAssetType, offering Task and Test with
                        /// no disabled predicate.
                        /// </summary>
                        internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                            AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                Label = "Label'Task and Test Filter",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                AssetTypes = "Task,Test"
                            };
                            return new AssetTypeRenderer(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Uses the open-items Theme query. This is the one point where
                        /// OpenItemsList departs from ClosedItemsList.
                        /// </summary>
                        internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "AttributeDefinition'Parent'Story",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Identical to ClosedItemsList.Status, including the PrimaryWorkitem label
                        /// key and NonResetting.
                        /// </summary>
                        internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "AttributeDefinition'Status'PrimaryWorkitem",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                NonResetting = true
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                    }
                }
                /// <summary>
                /// Holds the scope picker for quick-adding issues from the retro planner.
                /// </summary>
                internal static class RetroPlannerIssueList {
                    internal static class QuickAdd {
                        /// <summary>
                        /// Turns off ShowAll, ShowNone and HasQuickLookupAction. It is the only
                        /// factory in this file that sets HasQuickLookupAction. Its QueryManager
                        /// call takes no arguments, so the query it gets is built without
                        /// filterMeta. filterMeta is still passed to the DropDown constructor.
                        /// </summary>
                        internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "AttributeDefinition'Scope'Issue",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_Adapting_RetroPlannerIssueList_QuickAdd_Filter_Scope(),
                                CoerceAction = CoerceType.OidCollection,
                                HasQuickLookupAction = false
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                    }
                }
            }
            /// <summary>
            /// Filters shared by iteration-level views, grouped by view: a general Filter pair, an
            /// issue-list checkbox, two load-trend charts and the three stand-up boards.
            /// </summary>
            internal static class IterationCommon {
                internal static class Filter {
                    /// <summary>
                    /// ShowAll and ShowNone are both explicitly false here.
                    /// IterationBurndown.Iteration uses the same label but sets ShowNone to true,
                    /// so the two pickers are configured differently despite looking alike.
                    /// </summary>
                    internal static IFilterRenderer Iteration(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = false,
                            Query = QueryManager.Planning_IterationCommon_Filter_Iteration(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Adds ShowEmpty = true on top of ShowAll and ShowNone, matching the Team
                    /// filters of SchedulingList and ContentList. IterationBurndown.Team and
                    /// MemberLoadTrend.Filter.TeamDropdown leave ShowEmpty unset.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_IterationCommon_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                }
                /// <summary>
                /// Holds the single checkbox filter for the issue list.
                /// </summary>
                internal static class IssueList {
                    /// <summary>
                    /// The only factory in this file that returns a Checkbox. It uses a
                    /// BaseRenderer.Configuration that sets only a label and AutoPostBack, with no
                    /// query, no ShowAll or ShowNone, and no CoerceAction.
                    /// </summary>
                    internal static IFilterRenderer Inactive(IFilterMeta filterMeta) {
                        BaseRenderer.Configuration filterConfig = new BaseRenderer.Configuration{
                            Label = "Checkbox'Show Inactive Issues",
                            AutoPostBack = true
                        };
                        return new Checkbox(filterMeta, filterConfig);
                    }

                }
                /// <summary>
                /// Member-group picker plus a start and end timebox pair for the member-group load
                /// trend.
                /// </summary>
                internal static class MemberGroupLoadTrend {
                    internal static class Filter {
                        /// <summary>
                        /// ShowAll and ShowNone are both off.
                        /// MemberLoadTrend.Filter.MemberDropdown, the member-level counterpart,
                        /// turns ShowAll on.
                        /// </summary>
                        internal static IFilterRenderer MemberGroupDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'MemberLabel",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberGroupLoadTrend_Filter_MemberGroupDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// The start and end pickers form a pair. Each has its own QueryManager
                        /// query taking filterMeta, both turn ShowAll and ShowNone off, and both
                        /// coerce to OidCollection like every other drop-down here.
                        /// </summary>
                        internal static IFilterRenderer StartTimeboxBeginDateDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'Start Timebox",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberGroupLoadTrend_Filter_StartTimeboxBeginDateDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// End half of the pair started by StartTimeboxBeginDateDropdown,
                        /// configured the same way apart from its label and query.
                        /// </summary>
                        internal static IFilterRenderer EndTimeboxEndDateDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'End Timebox",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberGroupLoadTrend_Filter_EndTimeboxEndDateDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                    }
                }
                /// <summary>
                /// Same start and end timebox pair as MemberGroupLoadTrend, with a member picker in
                /// place of the member-group picker and an extra team picker. Each of the four has
                /// its own MemberLoadTrend query.
                /// </summary>
                internal static class MemberLoadTrend {
                    internal static class Filter {
                        /// <summary>
                        /// The only factory in this file that sets VisiblePredicateName.
                        /// "OwnerFilterEnabled" is a plain string, so nothing here checks that it
                        /// names an existing predicate. ShowAll is on and ShowNone is off.
                        /// </summary>
                        internal static IFilterRenderer MemberDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'Member",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberLoadTrend_Filter_MemberDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection,
                                VisiblePredicateName = "OwnerFilterEnabled"
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Configured exactly like the MemberGroupLoadTrend start picker, but with
                        /// the MemberLoadTrend query.
                        /// </summary>
                        internal static IFilterRenderer StartTimeboxBeginDateDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'Start Timebox",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberLoadTrend_Filter_StartTimeboxBeginDateDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                        /// <summary>
                        /// Configured exactly like the MemberGroupLoadTrend end picker, but with
                        /// the MemberLoadTrend query.
                        /// </summary>
                        internal static IFilterRenderer EndTimeboxEndDateDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'End Timebox",
                                AutoPostBack = true,
                                ShowAll = false,
                                ShowNone = false,
                                Query = QueryManager.Planning_IterationCommon_MemberLoadTrend_Filter_EndTimeboxEndDateDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }

                        /// <summary>
                        /// Uses the Title'Team label rather than the AttributeDefinition'Team'Story
                        /// key used by the other team pickers. ShowAll and ShowNone are on, and
                        /// ShowEmpty is left unset.
                        /// </summary>
                        internal static IFilterRenderer TeamDropdown(IFilterMeta filterMeta) {
                            AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                Label = "Title'Team",
                                AutoPostBack = true,
                                ShowAll = true,
                                ShowNone = true,
                                Query = QueryManager.Planning_IterationCommon_MemberLoadTrend_Filter_TeamDropdown(filterMeta),
                                CoerceAction = CoerceType.OidCollection
                            };
                            return new DropDown(filterMeta, filterConfig);
                        }
                    }
                }
                /// <summary>
                /// Three boards, each with a Filter class holding AssetType, Priority, Status and
                /// Theme factories. The boards differ in the asset types they offer, in their Theme
                /// query, and in whether AssetType has a disabled predicate. Priority and Status
                /// are configured identically on all three.
                /// </summary>
                internal static class StandupDashboard {
                    internal static class StoryBoard {
                        internal static class Filter {
                            /// <summary>
                            /// Sets DisabledPredicateName to "StoryBoard/DisableWorkitemFilter",
                            /// which the TaskBoard and TestBoard AssetType filters do not set. Like
                            /// the other predicate names here, it is an unchecked string.
                            /// </summary>
                            internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                                AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                    Label = "Label'Workitem Filter",
                                    AutoPostBack = true,
                                    DisabledPredicateName = "StoryBoard/DisableWorkitemFilter",
                                    ShowAll = true,
                                    ShowNone = false,
                                    AssetTypes = "Story,Defect,TestSet"
                                };
                                return new AssetTypeRenderer(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Priority options come from Common_QuickFilter_WorkitemPriority,
                            /// which all three boards share. NonResetting is set, as it is on every
                            /// Priority and Status filter.
                            /// </summary>
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration {
                                    Label = "AttributeDefinition'Priority'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// StoryBoard-specific Theme query, with the shared Parent'Story label.
                            /// </summary>
                            internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Parent'Story",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Uses the Status'Workitem label rather than the
                            /// Status'PrimaryWorkitem label of CloseIteration. It still draws from
                            /// the same TeamContext status query.
                            /// </summary>
                            internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Status'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                        }
                    }
                    /// <summary>
                    /// Same four filters as StoryBoard. The differences are a shorter asset-type
                    /// list, no disabled predicate and a TaskBoard Theme query.
                    /// </summary>
                    internal static class TaskBoard {
                        internal static class Filter {
                            /// <summary>
                            /// Offers only Story and Defect. TestSet is left out here, while the
                            /// StoryBoard and TestBoard lists include it.
                            /// </summary>
                            internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                                AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                    Label = "Label'Workitem Filter",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    AssetTypes = "Story,Defect"
                                };
                                return new AssetTypeRenderer(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Identical to StoryBoard.Filter.Priority.
                            /// </summary>
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration {
                                    Label = "AttributeDefinition'Priority'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Identical to StoryBoard.Filter.Status.
                            /// </summary>
                            internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Status'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// TaskBoard-specific Theme query. Every other setting matches the
                            /// other Theme filters.
                            /// </summary>
                            internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Parent'Story",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                        }
                    }
                    /// <summary>
                    /// Same four filters as StoryBoard, without the disabled predicate on
                    /// AssetType.
                    /// </summary>
                    internal static class TestBoard {
                        internal static class Filter {
                            /// <summary>
                            /// Story, Defect and TestSet, like StoryBoard, but with no
                            /// DisabledPredicateName.
                            /// </summary>
                            internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                                AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                                    Label = "Label'Workitem Filter",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    AssetTypes = "Story,Defect,TestSet"
                                };
                                return new AssetTypeRenderer(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Identical to the other boards' Priority filters.
                            /// </summary>
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration {
                                    Label = "AttributeDefinition'Priority'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// Identical to the other boards' Status filters, including the
                            /// Workitem label.
                            /// </summary>
                            internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Status'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Common_QuickFilter_TeamContext_StoryStatus(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    NonResetting = true
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                            /// <summary>
                            /// TestBoard-specific Theme query, with the shared Parent'Story label.
                            /// </summary>
                            internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                                AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                                    Label = "AttributeDefinition'Parent'Story",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, filterConfig);
                            }
                        }
                    }
                }
            }
            internal static partial class IterationPlanning {
                /// <summary>
                /// Filters for the member list: a member-group picker and a theme picker.
                /// </summary>
                internal static class MemberList {
                    /// <summary>
                    /// Its QueryManager call takes no filterMeta, so the query is built the same
                    /// way whatever context is passed in. ShowAll is on and ShowNone is off.
                    /// </summary>
                    internal static IFilterRenderer MemberGroup(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'MemberLabels'Member",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            Query = QueryManager.Planning_IterationPlanning_MemberList_MemberGroup(),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Member-list Theme query built from filterMeta, with the shared Parent'Story
                    /// label and settings.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_MemberList_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                }
                /// <summary>
                /// Holds only a Theme filter, configured like MemberList.Theme but with its own
                /// query.
                /// </summary>
                internal static class NoMemberList {
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_NoMemberList_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                }
                /// <summary>
                /// Timebox, team, theme, status and two asset-type filters. Its Status filter is
                /// tied to its Team filter through a context path string.
                /// </summary>
                internal static class SchedulingList {
                    /// <summary>
                    /// ShowNone is on and ShowAll is off, the same pair as ContentList.Timebox.
                    /// </summary>
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_SchedulingList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Sets ShowEmpty like the other list-level Team filters. The Status filter
                    /// below refers to this filter's path when it builds its own query.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_IterationPlanning_SchedulingList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Scheduling-list Theme query, with the shared Parent'Story label and
                    /// settings.
                    /// </summary>
                    internal static IFilterRenderer Theme(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Parent'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_SchedulingList_Filter_Theme(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Unlike the other Status filters, this one uses the ScopeOrTeam status query.
                    /// It passes the query the result of filterMeta.WithContext with the path
                    /// "Planning/IterationPlanning/SchedulingList/Filter/Team" instead of
                    /// filterMeta itself. That path is a plain string, so it has to be kept in step
                    /// by hand with the Team filter above. The DropDown still receives the original
                    /// filterMeta.
                    /// </summary>
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Status'PrimaryWorkitem",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            Query = QueryManager.Common_QuickFilter_ScopeOrTeam_StoryStatus(filterMeta.WithContext("Planning/IterationPlanning/SchedulingList/Filter/Team")),
                            CoerceAction = CoerceType.OidCollection,
                            NonResetting = true
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Story, Defect and TestSet, with the same settings as the CloseIteration
                    /// AssetType filters.
                    /// </summary>
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                            Label = "Label'Workitem Filter",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Story,Defect,TestSet"
                        };
                        return new AssetTypeRenderer(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Offers Task and Test like the CloseIteration version, and adds
                    /// DisabledPredicateName "IterationPlanning/Scheduling/TaskTestAssetTypeFalse",
                    /// an unchecked string.
                    /// </summary>
                    internal static IFilterRenderer TaskTestAssetType(IFilterMeta filterMeta) {
                        AssetTypeRenderer.Configuration filterConfig = new AssetTypeRenderer.Configuration{
                            Label = "Label'Task and Test Filter",
                            AutoPostBack = true,
                            DisabledPredicateName = "IterationPlanning/Scheduling/TaskTestAssetTypeFalse",
                            ShowAll = true,
                            ShowNone = false,
                            AssetTypes = "Task,Test"
                        };
                        return new AssetTypeRenderer(filterMeta, filterConfig);
                    }
                }
                /// <summary>
                /// Timebox and Team pickers only. Each is configured like its SchedulingList
                /// counterpart but gets its own ContentList query.
                /// </summary>
                internal static class ContentList {
                    /// <summary>
                    /// ShowNone on and ShowAll off, exactly as in SchedulingList.Timebox.
                    /// </summary>
                    internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Timebox'Story",
                            AutoPostBack = true,
                            ShowAll = false,
                            ShowNone = true,
                            Query = QueryManager.Planning_IterationPlanning_ContentList_Filter_Timebox(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                    /// <summary>
                    /// Sets ShowAll, ShowNone and ShowEmpty, matching SchedulingList.Team apart
                    /// from the query.
                    /// </summary>
                    internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                        AbstractDropDown.Configuration filterConfig = new AbstractDropDown.Configuration{
                            Label = "AttributeDefinition'Team'Story",
                            AutoPostBack = true,
                            ShowAll = true,
                            ShowNone = true,
                            ShowEmpty = true,
                            Query = QueryManager.Planning_IterationPlanning_ContentList_Filter_Team(filterMeta),
                            CoerceAction = CoerceType.OidCollection
                        };
                        return new DropDown(filterMeta, filterConfig);
                    }
                }
            }
        }
	}
}
