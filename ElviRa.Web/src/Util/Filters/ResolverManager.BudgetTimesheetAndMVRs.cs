/*
 * Defines the named filter resolvers for dependency epic assignment, the budget details grid, the
 * timesheet audit, and the build run, change set and epic assignment screens. Each method takes
 * the IFilterMeta of the filter being resolved and fills a resolver Configuration whose Name is a
 * slash-separated key, sometimes with a DefaultValue string. It wraps that configuration in a
 * resolver object and returns whatever Inject makes of it. In most methods the ResolverName
 * attribute repeats the Name, and the nested static classes group the methods so the C# path
 * mirrors that string. The methods keep no fields of their own and build a fresh configuration and
 * resolver on every call. Most use PendingProfileValueResolver, while Duration cascades over two
 * sibling methods and the two Context methods use CalculatedResolver.
 */
using System;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        // This can potentially be mind-numbing to change, so maybe it's easier to manage it during compile-time.
        // If we want to do less typing, we could hold this in a configuration file.
        internal static partial class Dependencies
        {
            internal static partial class AssignDownstreamEpic
            {
                /// <summary>
                /// DefaultValue here is the string "false" rather than a bool, so whatever reads
                /// this resolver's value receives text and has to interpret it itself.
                /// </summary>
                [ResolverName("Dependencies/AssignDownstreamEpic/IncludeClosed")]
                internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignDownstreamEpic/IncludeClosed", DefaultValue = "false" };
                    // PendingProfileValueResolver is handed both the incoming filterMeta and the
                    // configuration; nearly every method in this file follows this same two-step
                    // pattern, so a new resolver is usually added by copying one and changing the
                    // Name and attribute together.
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }
            }

            /// <summary>
            /// Not declared partial, unlike AssignDownstreamEpic, so all of its resolvers must live
            /// in this one declaration.
            /// </summary>
            internal static class AssignUpstreamEpic
            {
                /// <summary>
                /// Scope sets no DefaultValue, so its configuration carries only the Name, unlike
                /// the IncludeClosed sibling below.
                /// </summary>
                [ResolverName("Dependencies/AssignUpstreamEpic/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignUpstreamEpic/Scope" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Same shape as the downstream IncludeClosed, including the "false" text default,
                /// but with its own Name string, so the upstream and downstream settings are
                /// configured independently.
                /// </summary>
                [ResolverName("Dependencies/AssignUpstreamEpic/IncludeClosed")]
                internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Dependencies/AssignUpstreamEpic/IncludeClosed", DefaultValue = "false" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }
            }
        }

        /// <summary>
        /// Groups the seven budget details grid filters; none of them sets a DefaultValue, so each
        /// configuration carries only its Name.
        /// </summary>
        internal static class BudgetDetailsGrid
        {
            internal static class Filter
            {
                /// <summary>
                /// The attribute string and the Name string are kept identical here; if one is
                /// renamed without the other, the attribute and the configuration stop referring to
                /// the same key.
                /// </summary>
                [ResolverName("BudgetDetailsGrid/Filter/Budget")]
                internal static IFilterResolver Budget(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/Budget" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// The maximum and minimum change date are separate resolvers with separate Names;
                /// nothing in this file relates the two bounds, so each is resolved on its own.
                /// </summary>
                [ResolverName("BudgetDetailsGrid/Filter/BudgetMaxChangeDate")]
                internal static IFilterResolver BudgetMaxChangeDate(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetMaxChangeDate" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Counterpart of BudgetMaxChangeDate above, built the same way with only the Name
                /// changed.
                /// </summary>
                [ResolverName("BudgetDetailsGrid/Filter/BudgetMinChangeDate")]
                internal static IFilterResolver BudgetMinChangeDate(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetMinChangeDate" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                [ResolverName("BudgetDetailsGrid/Filter/BudgetEstimateTotal")]
                internal static IFilterResolver BudgetEstimateTotal(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetEstimateTotal" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// The scope label filter is resolved independently of BudgetApplicableScopes
                /// below, even though both concern scopes.
                /// </summary>
                [ResolverName("BudgetDetailsGrid/Filter/BudgetScopeLabel")]
                internal static IFilterResolver BudgetScopeLabel(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetScopeLabel" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                [ResolverName("BudgetDetailsGrid/Filter/BudgetApplicableScopes")]
                internal static IFilterResolver BudgetApplicableScopes(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetApplicableScopes" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Last of the grid filters; like the others it passes the filterMeta straight
                /// through to PendingProfileValueResolver.
                /// </summary>
                [ResolverName("BudgetDetailsGrid/Filter/BudgetApplicableStrategicThemes")]
                internal static IFilterResolver BudgetApplicableStrategicThemes(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "BudgetDetailsGrid/Filter/BudgetApplicableStrategicThemes" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }
            }
        }

        /// <summary>
        /// Holds the timesheet audit filters; unlike the other groups, some of these compute a
        /// default at call time or combine other resolvers.
        /// </summary>
        internal static class Timesheet
        {
            internal static class Audit
            {
                /// <summary>
                /// Member, ChangedBy and CurrentState follow the plain pattern with no default
                /// value.
                /// </summary>
                [ResolverName("Timesheet/Audit/Member")]
                internal static IFilterResolver Member(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/Member" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                [ResolverName("Timesheet/Audit/ChangedBy")]
                internal static IFilterResolver ChangedBy(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/ChangedBy" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                [ResolverName("Timesheet/Audit/CurrentState")]
                internal static IFilterResolver CurrentState(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/CurrentState" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Unlike the fixed string defaults elsewhere, this default is computed on every
                /// call, so it follows the local clock at the moment the resolver is built rather
                /// than a value captured once.
                /// </summary>
                [ResolverName("Timesheet/Audit/StartDate")]
                internal static IFilterResolver StartDate(IFilterMeta filterMeta)
                {
                    // The input is tomorrow's local date with its time part dropped by Date; that
                    // date goes through TimesheetDateProvider.ToBeginningOfPriorWeek and the
                    // resulting date is turned into text with ToIsoString, which is what
                    // DefaultValue expects.
                    var defaultValue = ElviRa.Domain.Providers.TimesheetDateProvider.ToBeginningOfPriorWeek(Global.Time.LocalNow.Date.AddDays(1)).ToIsoString();
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/StartDate", DefaultValue = defaultValue };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Duration stores no value of its own; it is a CascadeResolver over the two
                /// creator methods below.
                /// </summary>
                [ResolverName("Timesheet/Audit/Duration")]
                internal static IFilterResolver Duration(IFilterMeta filterMeta)
                {
                    // The creators are passed as method groups, not as built resolvers, so
                    // CascadeResolver receives functions it can call with an IFilterMeta; the
                    // array order is UserDuration first and DefaultDuration second, and swapping
                    // it changes which creator the cascade is given first.
                    var providerConfiguration = new CascadeResolver.Configuration { Name = "Timesheet/Audit/Duration", ResolverCreators = new Func<IFilterMeta, IFilterResolver>[] { UserDuration, DefaultDuration } };
                    return Inject(new CascadeResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Sets no DefaultValue, so any fallback for the duration comes from the cascade in
                /// Duration rather than from this configuration.
                /// </summary>
                [ResolverName("Timesheet/Audit/UserDuration")]
                internal static IFilterResolver UserDuration(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/UserDuration" };
                    return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                }

                /// <summary>
                /// Supplies the fixed text "1 Weeks" as its default; changing that wording changes
                /// what Duration's cascade can produce from this creator.
                /// </summary>
                [ResolverName("Timesheet/Audit/DefaultDuration")]
                internal static IFilterResolver DefaultDuration(IFilterMeta filterMeta)
                {
                    var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/DefaultDuration", DefaultValue = "1 Weeks" };
                    // Built with the plain ProfileValueResolver from the configuration alone, so
                    // the filterMeta argument is accepted to match the creator signature that
                    // Duration needs but is not passed on.
                    return Inject(new ProfileValueResolver(providerConfiguration));
                }

                /// <summary>
                /// Base, From and To are three entry points with distinct ResolverName paths; all
                /// three build a configuration whose Name is "Timesheet/Audit/Action".
                /// </summary>
                internal static class Action
                {
                    /// <summary>
                    /// The method is called Base while its attribute path ends in "Action", so
                    /// lookups by attribute string and references by C# name use different words.
                    /// </summary>
                    [ResolverName("Timesheet/Audit/Action")]
                    internal static IFilterResolver Base(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/Action" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Identical body to Base; only the attribute path differs.
                    /// </summary>
                    [ResolverName("Timesheet/Audit/Action/From")]
                    internal static IFilterResolver From(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/Action" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Identical body to Base and From; only the attribute path differs.
                    /// </summary>
                    [ResolverName("Timesheet/Audit/Action/To")]
                    internal static IFilterResolver To(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "Timesheet/Audit/Action" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }
        }

        /// <summary>
        /// Both nested groups below define a BuildProject method; C# nesting keeps the two apart,
        /// and their Name strings differ only in the middle segment.
        /// </summary>
        internal static class BuildRunMVR
        {
            internal static class CompletesPrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Resolves the build project filter used when assigning completed primary
                    /// workitems; it carries no default value.
                    /// </summary>
                    [ResolverName("BuildRunMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
                    internal static IFilterResolver BuildProject(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                                                        {
                                                            Name =
                                                                "BuildRunMVR/CompletesPrimaryWorkitems/Assign/BuildProject"
                                                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }

            internal static class FoundDefects
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Same shape as the CompletesPrimaryWorkitems version, keyed under
                    /// FoundDefects instead.
                    /// </summary>
                    [ResolverName("BuildRunMVR/FoundDefects/Assign/BuildProject")]
                    internal static IFilterResolver BuildProject(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                                                        {
                                                            Name =
                                                                "BuildRunMVR/FoundDefects/Assign/BuildProject"
                                                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }
        }

        /// <summary>
        /// Holds the change set assignment filters for primary workitems: asset type, scope and
        /// theme, each with no default value.
        /// </summary>
        internal static class ChangeSetMVR
        {
            internal static class PrimaryWorkitems
            {
                internal static class Assign
                {
                    /// <summary>
                    /// The multi-line initializer is only layout; it sets the same single Name
                    /// property as the one-line forms elsewhere.
                    /// </summary>
                    [ResolverName("ChangeSetMVR/PrimaryWorkitems/Assign/AssetType")]
                    internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                        {
                            Name =
                                "ChangeSetMVR/PrimaryWorkitems/Assign/AssetType"
                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    [ResolverName("ChangeSetMVR/PrimaryWorkitems/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                        {
                            Name =
                                "ChangeSetMVR/PrimaryWorkitems/Assign/Scope"
                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Theme is configured the same way as AssetType and Scope above, differing
                    /// only in the last segment of its Name.
                    /// </summary>
                    [ResolverName("ChangeSetMVR/PrimaryWorkitems/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                        {
                            Name =
                                "ChangeSetMVR/PrimaryWorkitems/Assign/Theme"
                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }
        }

        internal static partial class EpicMVR
        {
            /// <summary>
            /// The methods in the EpicMVR groups are declared public, but because every enclosing
            /// class is internal their effective accessibility stays internal.
            /// </summary>
            internal static class TestSet
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Resolves the scope filter for assigning test sets under an epic; no default
                    /// value is set.
                    /// </summary>
                    [ResolverName("EpicMVR/TestSet/Assign/Scope")]
                    public static IFilterResolver Scope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration
                        {
                            Name =
                                "EpicMVR/TestSet/Assign/Scope"
                        };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }

            /// <summary>
            /// Defect and Story below each expose a Scope and a Theme resolver with matching Name
            /// patterns.
            /// </summary>
            internal static class Defect
            {
                internal static class Assign
                {
                    [ResolverName("EpicMVR/Defect/Assign/Scope")]
                    public static IFilterResolver Scope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Defect/Assign/Scope" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Theme for defect assignment, keyed separately from the Story theme further
                    /// down.
                    /// </summary>
                    [ResolverName("EpicMVR/Defect/Assign/Theme")]
                    public static IFilterResolver Theme(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Defect/Assign/Theme" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }

            internal static class Story
            {
                internal static class Assign
                {
                    /// <summary>
                    /// Built the same way as the Defect scope, with "Story" as the second Name
                    /// segment.
                    /// </summary>
                    [ResolverName("EpicMVR/Story/Assign/Scope")]
                    public static IFilterResolver Scope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Story/Assign/Scope" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Last of the Story filters; like the Defect pair it passes filterMeta
                    /// straight through.
                    /// </summary>
                    [ResolverName("EpicMVR/Story/Assign/Theme")]
                    public static IFilterResolver Theme(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Story/Assign/Theme" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }

            internal static partial class Dependencies
            {
                internal static partial class Assign
                {
                    /// <summary>
                    /// The Dependencies class enclosing this is nested in EpicMVR and is a
                    /// different type from ResolverManager.Dependencies at the top of this file.
                    /// Its Assign class holds three resolvers per attribute: a Context one, a User
                    /// one and an Assign one, with the Context and User names using those segments
                    /// instead of Assign.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Context/Scope")]
                    internal static IFilterResolver ContextScope(IFilterMeta filterMeta)
                    {
                        // Instead of reading a profile value, this configuration pairs a creator
                        // for the context asset resolver, Default.Context.Asset, with the
                        // attribute token "Epic.Scope", leaving it to CalculatedResolver to
                        // combine the two.
                        var providerConfiguration = new CalculatedResolver.Configuration { Name = "EpicMVR/Dependencies/Context/Scope", CreateResolver = Default.Context.Asset, AttributeDefinitionToken = "Epic.Scope" };
                        return Inject(new CalculatedResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// The User variant is a plain profile value with no default, kept under a Name
                    /// distinct from both the Context and Assign scope resolvers.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/User/Scope")]
                    public static IFilterResolver UserScope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/User/Scope" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// The Assign variant of scope, again under its own Name, so the three scope
                    /// resolvers are configured independently of one another.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Assign/Scope")]
                    public static IFilterResolver Scope(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/Assign/Scope" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Strategic theme has only this Assign resolver here, with no Context or User
                    /// counterparts in this class.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Assign/StrategicTheme")]
                    public static IFilterResolver StrategicTheme(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/Assign/StrategicTheme" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Mirrors ContextScope, using the same context asset creator with the token
                    /// "Epic.Category" instead of "Epic.Scope".
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Context/Category")]
                    internal static IFilterResolver ContextCategory(IFilterMeta filterMeta)
                    {
                        // Changing either the creator or the token changes which value
                        // CalculatedResolver is configured with; the Name and the token have to
                        // stay consistent with the ResolverName above.
                        var providerConfiguration = new CalculatedResolver.Configuration { Name = "EpicMVR/Dependencies/Context/Category", CreateResolver = Default.Context.Asset, AttributeDefinitionToken = "Epic.Category" };
                        return Inject(new CalculatedResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// User-level category filter, a plain profile value with no default.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/User/Category")]
                    public static IFilterResolver UserCategory(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/User/Category" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }

                    /// <summary>
                    /// Assign-level category filter, the last of the three category resolvers, each
                    /// kept under a distinct Name.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Assign/Category")]
                    public static IFilterResolver Category(IFilterMeta filterMeta)
                    {
                        var providerConfiguration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/Assign/Category" };
                        return Inject(new PendingProfileValueResolver(filterMeta, providerConfiguration));
                    }
                }
            }
        }
    }
}
