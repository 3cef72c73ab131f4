/*
 * Defines named factories that turn a filter's metadata into an IFilterResolver. Each factory
 * carries a ResolverName string that spells out its nested class path with slashes. Each one
 * builds a single new resolver and returns it through ResolverManager.Inject. Profile-backed
 * filter settings use PendingProfileValueResolver, given a Name and sometimes a "false"
 * DefaultValue. Fixed yes/no flags use ReadOnlyValueResolver with a literal "true" or "false", and
 * context values use CalculatedResolver with ResolverManager.Default.Context.Asset as its
 * CreateResolver. The methods here hold no fields, so nothing in this code ties them to a call
 * order.
 */
namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class Admin
        {
            internal static partial class PermittedApplicationList
            {
                internal static partial class Filter
                {
                    /// <summary>
                    /// The attribute string and the Configuration Name passed below are the same
                    /// text, and both follow the class nesting Admin, PermittedApplicationList,
                    /// Filter, ShowOwner; a rename of any enclosing class or of the method should
                    /// be carried into both strings so they stay equal.
                    /// </summary>
                    [ResolverName("Admin/PermittedApplicationList/Filter/ShowOwner")]
                    internal static Web.Filters.IFilterResolver ShowOwner(Web.Filters.IFilterMeta filterMeta)
                    {
                        // No DefaultValue is set, unlike the Closed and Inactive filters in this
                        // file, so the configuration keeps whatever default it declares itself;
                        // filterMeta goes to the pending resolver together with the configuration.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/PermittedApplicationList/Filter/ShowOwner" }));
                    }
                }
            }

            /// <summary>
            /// Like the other nested static classes here, TeamList holds no state and only adds a
            /// path segment to the resolver names of the methods inside it.
            /// </summary>
            internal static class TeamList
            {
                internal static class Filter
                {
                    [ResolverName("Admin/TeamList/Filter/Closed")]
                    internal static Web.Filters.IFilterResolver Closed(Web.Filters.IFilterMeta filterMeta)
                    {
                        // DefaultValue is the string "false", not a bool, in line with every other
                        // value literal in this file, including the read-only "true" and "false"
                        // flags.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/TeamList/Filter/Closed", DefaultValue = "false" }));
                    }
                }
            }

            /// <summary>
            /// AssignMember and RemoveMember each register their own Inactive factory with
            /// identical code but distinct names, so editing one name or default leaves the other
            /// untouched.
            /// </summary>
            internal static class MemberGroupList
            {
                internal static class AssignMember
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Full name Admin/MemberGroupList/AssignMember/Filter/Inactive, four
                        /// slashes deep because the method sits four static classes below
                        /// ResolverManager.
                        /// </summary>
                        [ResolverName("Admin/MemberGroupList/AssignMember/Filter/Inactive")]
                        internal static Web.Filters.IFilterResolver Inactive(Web.Filters.IFilterMeta filterMeta)
                        {
                            // Same construction as the TeamList Closed filter: pending profile
                            // resolver, name equal to the attribute string, default "false".
                            return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/MemberGroupList/AssignMember/Filter/Inactive", DefaultValue = "false" }));
                        }
                    }
                }

                internal static class RemoveMember
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Differs from the AssignMember variant only in the RemoveMember segment
                        /// of the name.
                        /// </summary>
                        [ResolverName("Admin/MemberGroupList/RemoveMember/Filter/Inactive")]
                        internal static Web.Filters.IFilterResolver Inactive(Web.Filters.IFilterMeta filterMeta)
                        {
                            // Starts from "false" just as the assign side does; keep both defaults
                            // in step if the two pickers are meant to open the same way.
                            return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/MemberGroupList/RemoveMember/Filter/Inactive", DefaultValue = "false" }));
                        }
                    }
                }
            }

            /// <summary>
            /// Mirrors MemberGroupList: AssignScope and RemoveScope each hold a Filter class with
            /// one Inactive factory, registered under separate names.
            /// </summary>
            internal static class ProjectGroupList
            {
                internal static class AssignScope
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Name Admin/ProjectGroupList/AssignScope/Filter/Inactive, following the
                        /// nesting of the enclosing classes.
                        /// </summary>
                        [ResolverName("Admin/ProjectGroupList/AssignScope/Filter/Inactive")]
                        internal static Web.Filters.IFilterResolver Inactive(Web.Filters.IFilterMeta filterMeta)
                        {
                            // Pending profile resolver with DefaultValue "false"; the value is
                            // passed as text, like every default in this file.
                            return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/ProjectGroupList/AssignScope/Filter/Inactive", DefaultValue = "false" }));
                        }
                    }
                }

                internal static class RemoveScope
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// The remove-side twin of the AssignScope Inactive factory, distinguished
                        /// only by the RemoveScope segment.
                        /// </summary>
                        [ResolverName("Admin/ProjectGroupList/RemoveScope/Filter/Inactive")]
                        internal static Web.Filters.IFilterResolver Inactive(Web.Filters.IFilterMeta filterMeta)
                        {
                            // Uses the same "false" default as the assign side.
                            return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Admin/ProjectGroupList/RemoveScope/Filter/Inactive", DefaultValue = "false" }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The end build run selector and the start build run selector (below) each register a
        /// StartDate and an EndDate, four names in all, none of which sets a DefaultValue.
        /// </summary>
        internal static class BuildRunContentsSelectEndBuildRun
        {
            internal static class SelectList
            {
                /// <summary>
                /// Name BuildRunContentsSelectEndBuildRun/SelectList/StartDate; the class has no
                /// Filter level, so SelectList sits directly under the top class.
                /// </summary>
                [ResolverName("BuildRunContentsSelectEndBuildRun/SelectList/StartDate")]
                internal static Web.Filters.IFilterResolver StartDate(Web.Filters.IFilterMeta filterMeta)
                {
                    // Without a DefaultValue, the date starts from whatever the configuration
                    // defaults to rather than a literal from this file.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "BuildRunContentsSelectEndBuildRun/SelectList/StartDate" }));
                }

                /// <summary>
                /// Paired with StartDate above; the two differ only in the last name segment.
                /// </summary>
                [ResolverName("BuildRunContentsSelectEndBuildRun/SelectList/EndDate")]
                internal static Web.Filters.IFilterResolver EndDate(Web.Filters.IFilterMeta filterMeta)
                {
                    // Built like StartDate: pending profile resolver, filterMeta plus a Name-only
                    // configuration.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "BuildRunContentsSelectEndBuildRun/SelectList/EndDate" }));
                }
            }
        }

        /// <summary>
        /// Same layout as BuildRunContentsSelectEndBuildRun, with Start in the top class name, so
        /// its two names never collide with the end selector's.
        /// </summary>
        internal static class BuildRunContentsSelectStartBuildRun
        {
            internal static class SelectList
            {
                /// <summary>
                /// Name BuildRunContentsSelectStartBuildRun/SelectList/StartDate.
                /// </summary>
                [ResolverName("BuildRunContentsSelectStartBuildRun/SelectList/StartDate")]
                internal static Web.Filters.IFilterResolver StartDate(Web.Filters.IFilterMeta filterMeta)
                {
                    // Name-only configuration, the same construction as the end selector's
                    // StartDate.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "BuildRunContentsSelectStartBuildRun/SelectList/StartDate" }));
                }

                /// <summary>
                /// Name BuildRunContentsSelectStartBuildRun/SelectList/EndDate, the last of the
                /// four date names.
                /// </summary>
                [ResolverName("BuildRunContentsSelectStartBuildRun/SelectList/EndDate")]
                internal static Web.Filters.IFilterResolver EndDate(Web.Filters.IFilterMeta filterMeta)
                {
                    // Same construction as the other three date factories; only the Name string
                    // differs.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "BuildRunContentsSelectStartBuildRun/SelectList/EndDate" }));
                }
            }
        }

        /// <summary>
        /// Apart from Context.IdeaContext, every factory under Common returns a
        /// ReadOnlyValueResolver built from a fixed name and a literal value.
        /// </summary>
        internal static class Common
        {
            internal static class Context
            {
                /// <summary>
                /// Name Common/Context/IdeaContext; the only CalculatedResolver here that sets a
                /// ConversionMethod rather than an AttributeDefinitionToken.
                /// </summary>
                [ResolverName("Common/Context/IdeaContext")]
                internal static Web.Filters.IFilterResolver IdeaContext(Web.Filters.IFilterMeta filterMeta)
                {
                    // CalculatedResolver gets its own Configuration type, not the profile one,
                    // holding Name, ResolverManager.Default.Context.Asset as CreateResolver, and
                    // ConversionMethods.OidToKey as ConversionMethod.
                    return ResolverManager.Inject<Web.Filters.Resolvers.CalculatedResolver>(new Web.Filters.Resolvers.CalculatedResolver(filterMeta, new Web.Filters.Resolvers.CalculatedResolver.Configuration { Name = "Common/Context/IdeaContext", CreateResolver = ResolverManager.Default.Context.Asset, ConversionMethod = Web.Filters.Resolvers.CalculatedResolver.ConversionMethods.OidToKey }));
                }
            }

            /// <summary>
            /// BaseAsset is the only asset class under Common with two flag pairs, IsDeletable and
            /// IsReadOnly.
            /// </summary>
            internal static class BaseAsset
            {
                /// <summary>
                /// Each flag class holds a True and a False factory; callers pick one by name, and
                /// the resolver's value is the lowercase form of that last segment.
                /// </summary>
                internal static class IsDeletable
                {
                    /// <summary>
                    /// Example: Common/BaseAsset/IsDeletable/True resolves to a read-only resolver
                    /// whose value is "true".
                    /// </summary>
                    [ResolverName("Common/BaseAsset/IsDeletable/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        // ReadOnlyValueResolver takes the name and the value as two positional
                        // strings, with no Configuration object and no filterMeta.
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/BaseAsset/IsDeletable/True", "true"));
                    }

                    /// <summary>
                    /// The False half of the pair; its name ends in False and its literal value is
                    /// "false".
                    /// </summary>
                    [ResolverName("Common/BaseAsset/IsDeletable/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Same name-then-value argument order as the True factory above; swapping
                        // the arguments would register the literal as the name.
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/BaseAsset/IsDeletable/False", "false"));
                    }
                }

                /// <summary>
                /// Second flag pair for BaseAsset, laid out exactly like IsDeletable.
                /// </summary>
                internal static class IsReadOnly
                {
                    /// <summary>
                    /// Name Common/BaseAsset/IsReadOnly/True with value "true".
                    /// </summary>
                    [ResolverName("Common/BaseAsset/IsReadOnly/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Positional name and value, matching the other read-only factories.
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/BaseAsset/IsReadOnly/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/BaseAsset/IsReadOnly/False with value "false".
                    /// </summary>
                    [ResolverName("Common/BaseAsset/IsReadOnly/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Returns the read-only "false" counterpart of the True factory above.
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/BaseAsset/IsReadOnly/False", "false"));
                    }
                }
            }

            /// <summary>
            /// Issue, RegressionTest, Request, Retrospective and Workitem each carry the same two
            /// flag pairs, CheckInactivate and CheckReactivate, four read-only factories per asset
            /// kind.
            /// </summary>
            internal static class Issue
            {
                /// <summary>
                /// True and False variants for the inactivate check on issues.
                /// </summary>
                internal static class CheckInactivate
                {
                    /// <summary>
                    /// Name Common/Issue/CheckInactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Issue/CheckInactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        // The value string is the lowercase form of the final name segment, as in
                        // every read-only pair here.
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Issue/CheckInactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Issue/CheckInactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Issue/CheckInactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Issue/CheckInactivate/False", "false"));
                    }
                }

                /// <summary>
                /// Reactivate pair for issues, the same shape as CheckInactivate.
                /// </summary>
                internal static class CheckReactivate
                {
                    /// <summary>
                    /// Name Common/Issue/CheckReactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Issue/CheckReactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Issue/CheckReactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Issue/CheckReactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Issue/CheckReactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Issue/CheckReactivate/False", "false"));
                    }
                }
            }

            /// <summary>
            /// MessageReceipt has only an IsDeletable pair, with no activation checks and no
            /// read-only flag.
            /// </summary>
            internal static class MessageReceipt
            {
                internal static class IsDeletable
                {
                    /// <summary>
                    /// Name Common/MessageReceipt/IsDeletable/True, value "true".
                    /// </summary>
                    [ResolverName("Common/MessageReceipt/IsDeletable/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/MessageReceipt/IsDeletable/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/MessageReceipt/IsDeletable/False, value "false".
                    /// </summary>
                    [ResolverName("Common/MessageReceipt/IsDeletable/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/MessageReceipt/IsDeletable/False", "false"));
                    }
                }
            }

            /// <summary>
            /// Same CheckInactivate and CheckReactivate layout as Issue, under the RegressionTest
            /// segment.
            /// </summary>
            internal static class RegressionTest
            {
                internal static class CheckInactivate
                {
                    /// <summary>
                    /// Name Common/RegressionTest/CheckInactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/RegressionTest/CheckInactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/RegressionTest/CheckInactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/RegressionTest/CheckInactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/RegressionTest/CheckInactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/RegressionTest/CheckInactivate/False", "false"));
                    }
                }

                internal static class CheckReactivate
                {
                    /// <summary>
                    /// Name Common/RegressionTest/CheckReactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/RegressionTest/CheckReactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/RegressionTest/CheckReactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/RegressionTest/CheckReactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/RegressionTest/CheckReactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/RegressionTest/CheckReactivate/False", "false"));
                    }
                }
            }

            /// <summary>
            /// Request repeats the two activation flag pairs; only the asset segment of each name
            /// changes.
            /// </summary>
            internal static class Request
            {
                internal static class CheckInactivate
                {
                    /// <summary>
                    /// Name Common/Request/CheckInactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Request/CheckInactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Request/CheckInactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Request/CheckInactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Request/CheckInactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Request/CheckInactivate/False", "false"));
                    }
                }

                internal static class CheckReactivate
                {
                    /// <summary>
                    /// Name Common/Request/CheckReactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Request/CheckReactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Request/CheckReactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Request/CheckReactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Request/CheckReactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Request/CheckReactivate/False", "false"));
                    }
                }
            }

            /// <summary>
            /// Retrospective repeats the same four activation flag factories.
            /// </summary>
            internal static class Retrospective
            {
                internal static class CheckInactivate
                {
                    /// <summary>
                    /// Name Common/Retrospective/CheckInactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Retrospective/CheckInactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Retrospective/CheckInactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Retrospective/CheckInactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Retrospective/CheckInactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Retrospective/CheckInactivate/False", "false"));
                    }
                }

                internal static class CheckReactivate
                {
                    /// <summary>
                    /// Name Common/Retrospective/CheckReactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Retrospective/CheckReactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Retrospective/CheckReactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Retrospective/CheckReactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Retrospective/CheckReactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Retrospective/CheckReactivate/False", "false"));
                    }
                }
            }

            /// <summary>
            /// Workitem is the last asset kind with the activation flag pairs.
            /// </summary>
            internal static class Workitem
            {
                internal static class CheckInactivate
                {
                    /// <summary>
                    /// Name Common/Workitem/CheckInactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Workitem/CheckInactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Workitem/CheckInactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Workitem/CheckInactivate/False, value "false".
                    /// </summary>
                    [ResolverName("Common/Workitem/CheckInactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Workitem/CheckInactivate/False", "false"));
                    }
                }

                internal static class CheckReactivate
                {
                    /// <summary>
                    /// Name Common/Workitem/CheckReactivate/True, value "true".
                    /// </summary>
                    [ResolverName("Common/Workitem/CheckReactivate/True")]
                    internal static Web.Filters.IFilterResolver True(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Workitem/CheckReactivate/True", "true"));
                    }

                    /// <summary>
                    /// Name Common/Workitem/CheckReactivate/False, value "false"; this ends the
                    /// read-only flags.
                    /// </summary>
                    [ResolverName("Common/Workitem/CheckReactivate/False")]
                    internal static Web.Filters.IFilterResolver False(Web.Filters.IFilterMeta filterMeta)
                    {
                        return ResolverManager.Inject<Web.Filters.Resolvers.ReadOnlyValueResolver>(new Web.Filters.Resolvers.ReadOnlyValueResolver("Common/Workitem/CheckReactivate/False", "false"));
                    }
                }
            }
        }

        /// <summary>
        /// Details mixes calculated scope contexts, pending profile filters and the file's only
        /// plain ProfileValueResolver.
        /// </summary>
        internal static class Details
        {
            internal static class TaskTestList
            {
                /// <summary>
                /// Name Details/TaskTestList/ScopeContext; this factory sits directly in
                /// TaskTestList, outside its Filter class.
                /// </summary>
                [ResolverName("Details/TaskTestList/ScopeContext")]
                internal static Web.Filters.IFilterResolver ScopeContext(Web.Filters.IFilterMeta filterMeta)
                {
                    // Unlike IdeaContext, this configuration sets no ConversionMethod; it passes
                    // the attribute token "Story.Scope" with the same CreateResolver.
                    return ResolverManager.Inject<Web.Filters.Resolvers.CalculatedResolver>(new Web.Filters.Resolvers.CalculatedResolver(filterMeta, new Web.Filters.Resolvers.CalculatedResolver.Configuration { Name = "Details/TaskTestList/ScopeContext", CreateResolver = ResolverManager.Default.Context.Asset, AttributeDefinitionToken = "Story.Scope" }));
                }

                internal static class Filter
                {
                    /// <summary>
                    /// Owner and AssetType set no DefaultValue, while Closed, between them,
                    /// defaults to "false".
                    /// </summary>
                    [ResolverName("Details/TaskTestList/Filter/Owner")]
                    internal static Web.Filters.IFilterResolver Owner(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Name-only pending profile configuration under
                        // Details/TaskTestList/Filter/Owner.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Details/TaskTestList/Filter/Owner" }));
                    }

                    [ResolverName("Details/TaskTestList/Filter/Closed")]
                    internal static Web.Filters.IFilterResolver Closed(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Same "false" default as the other Closed filters in this file.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Details/TaskTestList/Filter/Closed", DefaultValue = "false" }));
                    }

                    [ResolverName("Details/TaskTestList/Filter/AssetType")]
                    internal static Web.Filters.IFilterResolver AssetType(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Name-only configuration, like Owner.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Details/TaskTestList/Filter/AssetType" }));
                    }
                }
            }

            internal static class DefectPlannerTaskTestList
            {
                /// <summary>
                /// Name Details/DefectPlannerTaskTestList/ScopeContext, the defect counterpart of
                /// the TaskTestList scope context.
                /// </summary>
                [ResolverName("Details/DefectPlannerTaskTestList/ScopeContext")]
                internal static Web.Filters.IFilterResolver ScopeContext(Web.Filters.IFilterMeta filterMeta)
                {
                    // Identical to the TaskTestList version except for the token "Defect.Scope" in
                    // place of "Story.Scope".
                    return ResolverManager.Inject<Web.Filters.Resolvers.CalculatedResolver>(new Web.Filters.Resolvers.CalculatedResolver(filterMeta, new Web.Filters.Resolvers.CalculatedResolver.Configuration { Name = "Details/DefectPlannerTaskTestList/ScopeContext", CreateResolver = ResolverManager.Default.Context.Asset, AttributeDefinitionToken = "Defect.Scope" }));
                }
            }

            internal static class ZoomInGoalScopeList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Name Details/ZoomInGoalScopeList/Filter/Closed.
                    /// </summary>
                    [ResolverName("Details/ZoomInGoalScopeList/Filter/Closed")]
                    internal static Web.Filters.IFilterResolver Closed(Web.Filters.IFilterMeta filterMeta)
                    {
                        // Pending profile resolver with DefaultValue "false", like the other
                        // Closed filters.
                        return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Details/ZoomInGoalScopeList/Filter/Closed", DefaultValue = "false" }));
                    }
                }
            }

            internal static class RetroPlannerIssueList
            {
                internal static class QuickAdd
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Name Details/RetroPlannerIssueList/QuickAdd/Filter/Scope, five levels
                        /// deep.
                        /// </summary>
                        [ResolverName("Details/RetroPlannerIssueList/QuickAdd/Filter/Scope")]
                        internal static Web.Filters.IFilterResolver Scope(Web.Filters.IFilterMeta filterMeta)
                        {
                            // The one factory here that builds ProfileValueResolver itself rather
                            // than the pending variant, so its constructor gets only the
                            // configuration, not filterMeta.
                            return ResolverManager.Inject<Web.Filters.Resolvers.ProfileValueResolver>(new Web.Filters.Resolvers.ProfileValueResolver(new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Details/RetroPlannerIssueList/QuickAdd/Filter/Scope" }));
                        }
                    }
                }
            }
        }

        internal static partial class DropDowns
        {
            /// <summary>
            /// Each class under DropDowns holds one pending profile factory.
            /// </summary>
            internal static class ScopeSchedule
            {
                /// <summary>
                /// Name DropDowns/ScopeSchedule/ScheduleForParentScope.
                /// </summary>
                [ResolverName("DropDowns/ScopeSchedule/ScheduleForParentScope")]
                internal static Web.Filters.IFilterResolver ScheduleForParentScope(Web.Filters.IFilterMeta filterMeta)
                {
                    // DefaultValue is "false", the only default set under DropDowns.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "DropDowns/ScopeSchedule/ScheduleForParentScope", DefaultValue = "false" }));
                }
            }

            internal static class EpicSuper
            {
                /// <summary>
                /// Name DropDowns/EpicSuper/Scope.
                /// </summary>
                [ResolverName("DropDowns/EpicSuper/Scope")]
                internal static Web.Filters.IFilterResolver Scope(Web.Filters.IFilterMeta filterMeta)
                {
                    // Name-only configuration with no DefaultValue, unlike ScheduleForParentScope
                    // above.
                    return ResolverManager.Inject<Web.Filters.Resolvers.PendingProfileValueResolver>(new Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "DropDowns/EpicSuper/Scope" }));
                }
            }
        }
    }
}
