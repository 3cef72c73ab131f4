/*
 * Builds one filter resolver per search-popup filter, each tagged with a ResolverName path and
 * made the same way: a ProfileValueResolver.Configuration whose Name repeats that path is wrapped,
 * together with the incoming IFilterMeta, in a new PendingProfileValueResolver, which is passed to
 * Inject, and Inject's result is returned. The nested static classes mirror the path segments, so
 * the path Lists/Popups/Search/Story/Filter/Owner is the method
 * ResolverManager.Lists.Popups.Search.Story.Filter.Owner. The factories share no state and may be
 * called in any order, and each call allocates its own configuration and resolver. Only the Closed
 * filters set a DefaultValue, the string "false"; all other factories leave it at the
 * Configuration type's own default.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class Lists {
            internal static partial class Popups {
                internal static partial class Search {
                    internal static partial class Request {
                        internal static partial class Filter {
                            /// <summary>
                            /// The Request popup has a single filter, Scope. The attribute text and
                            /// the configuration Name are two separate copies of the same literal,
                            /// so renaming the filter means editing both, or the attribute and the
                            /// Name stop matching.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Request/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                // Only Name is set, so every other setting, DefaultValue included,
                                // keeps the value the Configuration type starts with.
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Request/Filter/Scope" };
                                // filterMeta is passed on as received, with no null test here, so
                                // a null argument reaches the PendingProfileValueResolver
                                // constructor unchanged. The new resolver is not returned directly
                                // but goes through Inject, and the caller gets whatever Inject
                                // returns.
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                    /// <summary>
                    /// Epic search filters: four factories, Scope, Owner, Status and Priority, with
                    /// no Timebox, Team, Theme or Closed entry. Unlike Request and RegressionTest,
                    /// this class and its Filter class are not partial, so every Epic filter
                    /// factory has to be declared inside this block.
                    /// </summary>
                    internal static class Epic {
                        internal static class Filter {
                            /// <summary>
                            /// Same construction as Request's Scope. Only the path literal differs,
                            /// and it is used twice, once in the attribute and once as the
                            /// configuration Name.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Epic/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Epic/Filter/Scope" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Owner factory for the Epic popup. It leaves DefaultValue unset, like
                            /// every non-Closed filter in this group.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Epic/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Epic/Filter/Owner" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Status factory for Epic. There is no Closed filter next to it in
                            /// this class, so no Epic factory supplies a DefaultValue.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Epic/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Epic/Filter/Status" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Priority appears under Epic, Story and TestSet, but not under Task,
                            /// Test or RegressionTest.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Epic/Filter/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Epic/Filter/Priority" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                    /// <summary>
                    /// Story search filters: eight factories, Scope, Timebox, Team, Theme, Owner,
                    /// Status, Closed and Priority. With TestSet, this is the fullest set in the
                    /// group.
                    /// </summary>
                    internal static class Story {
                        internal static class Filter {
                            [ResolverName("Lists/Popups/Search/Story/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Scope" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Timebox is offered for Story, Task, Test and TestSet, but not for
                            /// Epic or RegressionTest.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Story/Filter/Timebox")]
                            internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Timebox" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Story/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Team" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Story/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Theme" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Owner factory. Its only difference from the Epic and Task Owner
                            /// factories is the second path segment, which keeps every name unique
                            /// across the popups.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Story/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Owner" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Story/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Status" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Closed is the only filter kind given a DefaultValue.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Story/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                                // The default is supplied as the text "false", not as a bool. For
                                // this factory the configuration therefore holds the Name
                                // "Lists/Popups/Search/Story/Filter/Closed" with DefaultValue
                                // "false", and nothing else is set.
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Closed", DefaultValue = "false" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Priority is the last Story factory. Here it keeps the plain
                            /// Name-only configuration, unlike Closed just above.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Story/Filter/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Story/Filter/Priority" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                    /// <summary>
                    /// Task search filters: seven factories, the Story set without Priority. Inside
                    /// the enclosing Search class, the simple name Task refers to this nested
                    /// class, so any code written in that scope that needs the threading Task type
                    /// must give its full namespace.
                    /// </summary>
                    internal static class Task {
                        internal static class Filter {
                            /// <summary>
                            /// Scope factory for Task. It has the same shape as the Scope factories
                            /// of the other popups, apart from the path segment Task.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Task/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Scope" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Timebox factory for Task. Its configuration is Name-only, so
                            /// whatever default the configuration carries comes from the type
                            /// itself.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Task/Filter/Timebox")]
                            internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Timebox" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Task/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Team" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                            /// <summary>
                            /// Theme factory for Task. It follows directly after Team with no blank
                            /// line, but it is an independent method with its own attribute.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Task/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Theme" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Task/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Owner" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Task/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Status" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// As in Story, Closed is the one Task filter that carries a
                            /// DefaultValue.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Task/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                                // The text "false" is set here in exactly the same form as in the
                                // Story, Test and TestSet Closed factories, so changing the
                                // default for one popup means editing each of these four lines
                                // separately.
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Task/Filter/Closed", DefaultValue = "false" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                    /// <summary>
                    /// Test search filters: the same seven filter kinds as Task, again with no
                    /// Priority. Only the path segment Test sets them apart.
                    /// </summary>
                    internal static class Test {
                        internal static class Filter {
                            /// <summary>
                            /// Scope factory for Test. The attribute value and the Name must stay
                            /// identical text, as in every factory here.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Test/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Scope" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Test/Filter/Timebox")]
                            internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Timebox" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Test/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Team" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Test/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Theme" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Owner factory for Test. Its configuration is Name-only, with no
                            /// DefaultValue.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Test/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Owner" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/Test/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Status" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Closed factory for Test. Like the other Closed factories, it adds
                            /// DefaultValue "false" to the configuration.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/Test/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Test/Filter/Closed", DefaultValue = "false" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                    /// <summary>
                    /// TestSet search filters: the same eight filter kinds as Story, in the same
                    /// order, including both Closed and Priority.
                    /// </summary>
                    internal static class TestSet {
                        internal static class Filter {
                            /// <summary>
                            /// Scope factory for TestSet. Its path segment is TestSet, which is
                            /// distinct from Test, so the two popups get separate names.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Scope" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Timebox")]
                            internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Timebox" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Team" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Theme" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Owner" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Status" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// The fourth and last Closed factory. Its DefaultValue "false" matches
                            /// those in Story, Task and Test.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Closed", DefaultValue = "false" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Priority for TestSet. It is the last factory in the non-partial
                            /// popup classes of this group.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/TestSet/Filter/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/TestSet/Filter/Priority" };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }

                    internal static partial class RegressionTest {
                        internal static partial class Filter {
                            /// <summary>
                            /// RegressionTest and its Filter class are partial, so more of this
                            /// popup's factories can be declared in another part of the class. Its
                            /// four factories here are Scope, Owner, Category and Team. Category is
                            /// found under no other popup in this group, and Status, Timebox and
                            /// Closed are not among them.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/RegressionTest/Filter/Scope")]
                            internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                                // The initializer is spread over several lines, but it sets only
                                // Name, just like the one-line forms above.
                                var config = new ProfileValueResolver.Configuration {
                                    Name = "Lists/Popups/Search/RegressionTest/Filter/Scope"
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Owner factory for RegressionTest. Its configuration is Name-only,
                            /// like the Owner factories of the other popups.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/RegressionTest/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration {
                                    Name = "Lists/Popups/Search/RegressionTest/Filter/Owner"
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Category factory. This filter kind appears only under RegressionTest
                            /// in this group.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/RegressionTest/Filter/Category")]
                            internal static IFilterResolver Category(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration {
                                    Name = "Lists/Popups/Search/RegressionTest/Filter/Category"
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }

                            /// <summary>
                            /// Team is the last factory in the group. Like all the others, it
                            /// returns Inject's result for a freshly built
                            /// PendingProfileValueResolver.
                            /// </summary>
                            [ResolverName("Lists/Popups/Search/RegressionTest/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                var config = new ProfileValueResolver.Configuration {
                                    Name = "Lists/Popups/Search/RegressionTest/Filter/Team"
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, config));
                            }
                        }
                    }
                }
            }
        }
    }
}
