/*
 * Provides the four filter renderers for the test-set search popup: Scope, Timebox, Team and
 * Priority. Each method builds a drop-down configuration from the given filter metadata and
 * returns a new DropDown over it, with auto-postback and the "all" entry turned on. The labels use
 * the Workitem or PrimaryWorkitem attribute definitions rather than a test-set one. Three queries
 * come from the TestSet methods of QueryManager, while Priority reuses a common quick-filter
 * query.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Helper;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class RendererManager
    {
        internal static partial class Lists
        {
            internal static partial class Popups
            {
                internal static partial class Search
                {
                    internal static class TestSet
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// Scope is the only filter here with ShowNone false, so it has no
                            /// "none" entry, and the only one that sets HasQuickLookupAction, here
                            /// to false.
                            /// </summary>
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Scope'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = false,
                                    Query = QueryManager.Lists_Popups_Search_TestSet_Filter_Scope(filterMeta),
                                    CoerceAction = CoerceType.OidCollection,
                                    HasQuickLookupAction = false,
                                };
                                return new DropDown(filterMeta, config);
                            }

                            /// <summary>
                            /// Timebox and Team below share identical settings and differ only in
                            /// label and query.
                            /// </summary>
                            internal static IFilterRenderer Timebox(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Timebox'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Lists_Popups_Search_TestSet_Filter_Timebox(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, config);
                            }

                            internal static IFilterRenderer Team(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Team'Workitem",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Lists_Popups_Search_TestSet_Filter_Team(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, config);
                            }

                            /// <summary>
                            /// Priority gets its items from Common_QuickFilter_WorkitemPriority
                            /// instead of a TestSet query, and it is the only filter in this class
                            /// marked NonResetting.
                            /// </summary>
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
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
                        }
                    }
                }
            }
        }
    }
}
