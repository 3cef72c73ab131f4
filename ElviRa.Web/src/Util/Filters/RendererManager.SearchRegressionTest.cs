/*
 * Provides filter renderers for the regression-test search popup: each method takes the filter
 * metadata, builds a drop-down configuration and wraps it in a new DropDown. The metadata is
 * passed twice, once to the matching QueryManager method that supplies the list's query and once
 * to the DropDown constructor. Every call creates a fresh configuration and renderer, so nothing
 * is shared between calls. The nesting of the classes matches the QueryManager method names, for
 * example Lists_Popups_Search_RegressionTest_Filter_Team.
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
                    internal static class RegressionTest
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// Team filter offering both the "all" and "none" entries, with items
                            /// coerced as a collection of oids.
                            /// </summary>
                            internal static IFilterRenderer Team(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Team'RegressionTest",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Lists_Popups_Search_RegressionTest_Filter_Team(filterMeta),
                                    CoerceAction = CoerceType.OidCollection
                                };
                                return new DropDown(filterMeta, config);
                            }

                            /// <summary>
                            /// Same settings as Team, but with NonResetting set, so a change to
                            /// this configuration flag is the only difference between the two
                            /// drop-downs besides label and query.
                            /// </summary>
                            internal static IFilterRenderer Category(IFilterMeta filterMeta)
                            {
                                var config = new AbstractDropDown.Configuration
                                {
                                    Label = "AttributeDefinition'Category'RegressionTest",
                                    AutoPostBack = true,
                                    ShowAll = true,
                                    ShowNone = true,
                                    Query = QueryManager.Lists_Popups_Search_RegressionTest_Filter_Category(filterMeta),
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
