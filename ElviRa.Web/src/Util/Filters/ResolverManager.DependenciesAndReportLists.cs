/*
 * Declares the filter resolvers for the dependency-assignment views, the report list filters and
 * the system context tree, grouped in nested static classes whose names follow the resolver paths.
 * Each is a static factory tagged with a ResolverName path. It takes the IFilterMeta it is given
 * and builds a ProfileValueResolver.Configuration whose Name repeats that same path. It then wraps
 * both in a new PendingProfileValueResolver and returns whatever Inject yields for it. The
 * factories share no state, so they can be called in any order, and each call builds a fresh
 * resolver.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class Dependencies
        {
            /// <summary>
            /// Holds the Dependencies/AssignDownstream resolvers. The path each one answers to is
            /// the literal in its attribute and is not derived from the class nesting. Moving a
            /// method to another nested class therefore leaves its path as it was, unless the
            /// strings are edited too.
            /// </summary>
            internal static class AssignDownstream
            {
                /// <summary>
                /// The attribute string and the configuration Name two lines down are separate
                /// literals holding the same text. Nothing derives one from the other, so renaming
                /// a path means editing both in step.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstream/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta)
                {
                    // No DefaultValue is given here, so the configuration keeps whatever default
                    // its type supplies. This contrasts with IncludeClosed below, which sets
                    // "false".
                    var config = new ProfileValueResolver.Configuration
                        { Name = "Dependencies/AssignDownstream/Scope" };
                    // filterMeta is passed through unchanged, and this method adds no null
                    // handling of its own. The generic argument names the concrete resolver type
                    // explicitly, and the result is returned as the IFilterResolver interface.
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                /// <summary>
                /// Same shape as Scope. Only the path literal differs, so the Scope, Theme and
                /// AssetType factories here differ solely in the profile entry name they carry.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstream/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration
                        { Name = "Dependencies/AssignDownstream/Theme" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                /// <summary>
                /// AssetType, like Scope and Theme, sets no default value. When no value is held
                /// under its name, the outcome is decided by the resolver and not by anything in
                /// this method.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstream/AssetType")]
                internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignDownstream/AssetType" };

                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                /// <summary>
                /// Of the four AssignDownstream factories, only this one sets a DefaultValue.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstream/IncludeClosed")]
                internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                {
                    // The default is the string literal "false" rather than a bool, matching how
                    // every default in this file is written. Example: IncludeClosed(meta) builds a
                    // configuration with Name "Dependencies/AssignDownstream/IncludeClosed" and
                    // DefaultValue "false".
                    var config = new ProfileValueResolver.Configuration
                        {Name = "Dependencies/AssignDownstream/IncludeClosed", DefaultValue = "false"};
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }
            }

            /// <summary>
            /// Mirrors AssignDownstream entry for entry. It has the same four factories with
            /// Upstream in place of Downstream in each path, and the same "false" default only on
            /// IncludeClosed, so edits to one direction can be checked against the other.
            /// </summary>
            internal static class AssignUpstream
            {
                [ResolverName("Dependencies/AssignUpstream/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta)
                {
                    // The path here must keep the Upstream segment; copying a downstream literal
                    // into this class would give two factories the same resolver path.
                    var config = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignUpstream/Scope" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("Dependencies/AssignUpstream/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignUpstream/Theme" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("Dependencies/AssignUpstream/AssetType")]
                internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignUpstream/AssetType" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("Dependencies/AssignUpstream/IncludeClosed")]
                internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                {
                    // Like its downstream counterpart, this is the only factory in its class that
                    // supplies a default value.
                    var config = new ProfileValueResolver.Configuration
                        { Name = "Dependencies/AssignUpstream/IncludeClosed", DefaultValue = "false" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }
            }

            internal static partial class AssignDownstreamEpic
            {
                /// <summary>
                /// Unlike AssignDownstream and AssignUpstream, this class declares only Scope here,
                /// with no Theme, AssetType or IncludeClosed factory beside it.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstreamEpic/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta)
                {
                    // The Epic suffix sits in the second path segment, "AssignDownstreamEpic", not
                    // as a segment of its own, so this path is distinct from
                    // "Dependencies/AssignDownstream/Scope".
                    var config = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignDownstreamEpic/Scope" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }
            }
        }

        internal static partial class Reports
        {
            internal static partial class Lists
            {
                internal static partial class IssueList
                {
                    internal static partial class Filter
                    {
                        /// <summary>
                        /// IssueList and its Filter class are declared partial, so their members
                        /// may be spread across several partial declarations of the same classes.
                        /// This declaration adds only the Closed flag.
                        /// </summary>
                        [ResolverName("Reports/Lists/IssueList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            // Every report list factory named Closed, across IssueList,
                            // RequestList, StoryList, TaskList, TestList and ThemeList, sets
                            // DefaultValue "false"; no other report list factory in this file sets
                            // a default.
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/IssueList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// MemberList filters on a single value, the member group.
                /// </summary>
                internal static class MemberList
                {
                    internal static class Filter
                    {
                        [ResolverName("Reports/Lists/MemberList/Filter/MemberGroup")]
                        internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                        {
                            // No default is set, so a member group filter starts from whatever the
                            // configuration type provides when nothing is held under this name.
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/MemberList/Filter/MemberGroup" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// RequestList pairs an Owner filter with a Closed flag. The flag gets the "false"
                /// default and Owner gets none, the same split as in ThemeList.
                /// </summary>
                internal static class RequestList
                {
                    internal static class Filter
                    {
                        [ResolverName("Reports/Lists/RequestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            // Example: Owner(meta) yields a resolver whose configuration Name is
                            // "Reports/Lists/RequestList/Filter/Owner" with no DefaultValue. This
                            // is a different entry from the ScopeList, StoryList, TaskList,
                            // TestList and ThemeList Owner paths, even though the method names
                            // match.
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/RequestList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/RequestList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/RequestList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// ScopeList declares only an Owner filter and has no Closed flag, unlike
                /// RequestList and ThemeList.
                /// </summary>
                internal static class ScopeList
                {
                    internal static class Filter
                    {
                        [ResolverName("Reports/Lists/ScopeList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/ScopeList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// StoryList carries the widest set in this file: Timebox, Epic, Team, Theme,
                /// Owner, Status and Closed. Among the other report lists, only StoryList has Epic.
                /// </summary>
                internal static class StoryList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Each list's Timebox path is separate, so StoryList, TaskList and
                        /// TestList each keep their own value under their own name.
                        /// </summary>
                        [ResolverName("Reports/Lists/StoryList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Timebox" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Epic exists only for StoryList among the report lists, so adding an epic
                        /// filter to another list would mean a new factory with its own path.
                        /// </summary>
                        [ResolverName("Reports/Lists/StoryList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Epic" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/StoryList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Team" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/StoryList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Theme" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/StoryList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Status sets no default, unlike the Closed flag further down in this
                        /// class.
                        /// </summary>
                        [ResolverName("Reports/Lists/StoryList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/StoryList/Filter/Status" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/StoryList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            // The two-line initializer is needed only because DefaultValue is
                            // added. Otherwise this matches the single-line configurations above
                            // it.
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/StoryList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// TaskList declares the same filters as StoryList minus Epic: Timebox, Team,
                /// Theme, Owner, Status and Closed, in the same order.
                /// </summary>
                internal static class TaskList
                {
                    internal static class Filter
                    {
                        [ResolverName("Reports/Lists/TaskList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            // The path uses the TaskList segment. Copying the StoryList literal
                            // here unchanged would make two factories share one resolver path.
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TaskList/Filter/Timebox" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TaskList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TaskList/Filter/Team" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TaskList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TaskList/Filter/Theme" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TaskList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TaskList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TaskList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TaskList/Filter/Status" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// As in the other lists, Closed is the only TaskList factory with a
                        /// default value.
                        /// </summary>
                        [ResolverName("Reports/Lists/TaskList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/TaskList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// TestList has exactly the TaskList set, Timebox, Team, Theme, Owner, Status and
                /// Closed, each under its own TestList path.
                /// </summary>
                internal static class TestList
                {
                    internal static class Filter
                    {
                        [ResolverName("Reports/Lists/TestList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TestList/Filter/Timebox" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TestList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TestList/Filter/Team" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TestList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TestList/Filter/Theme" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TestList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TestList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            // Example: Status(meta) builds a configuration with Name
                            // "Reports/Lists/TestList/Filter/Status" and no DefaultValue, then
                            // returns the injected PendingProfileValueResolver.
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/TestList/Filter/Status" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/TestList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            // The "false" default here matches every other Closed factory in
                            // Reports.Lists.
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/TestList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                /// <summary>
                /// ThemeList has the same pair as RequestList, Owner without a default and Closed
                /// with "false".
                /// </summary>
                internal static class ThemeList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Owner here is distinct from the Theme filters in StoryList, TaskList and
                        /// TestList; this one sits under the ThemeList path segment.
                        /// </summary>
                        [ResolverName("Reports/Lists/ThemeList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration { Name = "Reports/Lists/ThemeList/Filter/Owner" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Reports/Lists/ThemeList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var config = new ProfileValueResolver.Configuration
                                { Name = "Reports/Lists/ThemeList/Filter/Closed", DefaultValue = "false" };
                            return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inside ResolverManager, the simple name System now binds to this nested class rather
        /// than to the System namespace. Code placed in ResolverManager that needs a System
        /// namespace type must qualify it with global::System.
        /// </summary>
        internal static class System
        {
            /// <summary>
            /// ContextTree has two flags that default to "false", CheckClosed and SingleLevel, and
            /// three value filters with no default: Program, Schedule and StrategicTheme.
            /// </summary>
            internal static class ContextTree
            {
                [ResolverName("System/ContextTree/CheckClosed")]
                internal static IFilterResolver CheckClosed(IFilterMeta filterMeta)
                {
                    // CheckClosed and SingleLevel are the only System factories that set a
                    // DefaultValue, and both use the string "false".
                    var config = new ProfileValueResolver.Configuration
                        { Name = "System/ContextTree/CheckClosed", DefaultValue = "false" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("System/ContextTree/SingleLevel")]
                internal static IFilterResolver SingleLevel(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration
                        { Name = "System/ContextTree/SingleLevel", DefaultValue = "false" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                /// <summary>
                /// The method name Program is just a resolver name here; its path is
                /// "System/ContextTree/Program", taken from the attribute literal.
                /// </summary>
                [ResolverName("System/ContextTree/Program")]
                internal static IFilterResolver Program(IFilterMeta filterMeta)
                {
                    var config = new ProfileValueResolver.Configuration { Name = "System/ContextTree/Program" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("System/ContextTree/Schedule")]
                internal static IFilterResolver Schedule(IFilterMeta filterMeta)
                {
                    // No default is set for Schedule, so the configuration keeps its type's
                    // default when no value is held under this name.
                    var config = new ProfileValueResolver.Configuration { Name = "System/ContextTree/Schedule" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }

                [ResolverName("System/ContextTree/StrategicTheme")]
                internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta)
                {
                    // StrategicTheme lives only under System/ContextTree and is separate from
                    // every Theme path in Dependencies and Reports.
                    var config = new ProfileValueResolver.Configuration { Name = "System/ContextTree/StrategicTheme" };
                    return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, config));
                }
            }
        }
    }
}
