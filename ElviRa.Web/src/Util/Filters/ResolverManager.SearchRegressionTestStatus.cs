/*
 * Registers the status filter resolver for the regression-test search popup. The nested static
 * partial classes follow the segments of the resolver path. The same path string is used both in
 * the ResolverName attribute and as the configuration's Name. The resolver returned is a
 * PendingProfileValueResolver passed through Inject.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Predicates;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class Lists {
            internal static partial class Popups {
                internal static partial class Search {
                    internal static partial class RegressionTest {
                        internal static partial class Filter {
                            #region Lists/Popups/Search/RegressionTest/Filter/Status
                            /// <summary>
                            /// The attribute and the configuration's Name hold the same literal
                            /// path, so editing one of them alone makes the two differ.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/RegressionTest/Filter/Status")]
                            static internal IFilterResolver Status(IFilterMeta filterMeta)
                            {
                                var configuration = new ProfileValueResolver.Configuration
                                {
                                    Name = "Lists/Popups/Search/RegressionTest/Filter/Status"
                                };
                                // Returns whatever Inject gives back for the new resolver.
                                return Inject(new PendingProfileValueResolver(filterMeta, configuration ));
                            }
                            #endregion
                        }
                    }
                }
            }
        }
    }
}
