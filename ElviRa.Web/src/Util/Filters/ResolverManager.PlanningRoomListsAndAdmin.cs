/*
 * Builds the named filter resolvers for the planning-room dependency board and issue and request
 * lists, and for the admin lists. Each static factory takes an IFilterMeta and returns an
 * IFilterResolver. Each carries a ResolverName attribute whose path follows the class nesting plus
 * the method name; the one exception is Theme_Unassigned, which keeps an underscore that
 * ThemeUnassigned drops. Most factories pass a PendingProfileValueResolver, configured with that
 * same path as Name and sometimes a DefaultValue, through Inject. The exceptions are fixed "true"
 * ReadOnlyValueResolvers built without Inject, two owner filters that cascade over creator
 * delegates, and MetaDate, which computes its value in a LambdaResolver.
 */
using System;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class PlanningRoom
        {
            internal static partial class DependencyBoard
            {
                internal static partial class Epic
                {
                    internal static partial class Filter
                    {
                        /// <summary>
                        /// No DefaultValue is set, so the configuration keeps whatever default
                        /// ProfileValueResolver.Configuration gives that property. The string in
                        /// the attribute and the configured Name are identical and must be edited
                        /// together to stay equal.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/Status" }));
                        }
                        /// <summary>
                        /// Same construction as Status with only the path changed, and likewise no
                        /// default value.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/TargetTeam")]
                        internal static IFilterResolver TargetTeam(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/TargetTeam" }));
                        }
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/Team" }));
                        }
                        /// <summary>
                        /// Follows the same profile-backed pattern with no default. The registered
                        /// path segment matches the method name EffectiveAssetState exactly.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/EffectiveAssetState" }));
                        }
                        /// <summary>
                        /// Besides its own registration, this factory is called directly by
                        /// ThemeUnassigned. Changing the resolver type or the Name here also
                        /// changes the value ThemeUnassigned reads.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/Theme" }));
                        }
                        /// <summary>
                        /// The default for this filter is derived from the Theme filter rather than
                        /// written as a literal, which makes it the only factory here whose
                        /// configuration depends on another resolver.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Theme_Unassigned")]
                        internal static IFilterResolver ThemeUnassigned(IFilterMeta filterMeta)
                        {
                            // A separate Theme resolver is built and its current value loaded
                            // before this resolver is created. The Theme value is therefore read
                            // once, at construction, and the default stored below is whatever that
                            // read produced.
                            var themeFilter = Theme(filterMeta).LoadCurrentValue();
                            // IsUnassignedValueExist receives the loaded Theme value and the
                            // literal "0", and its result is stored as DefaultValue. The starting
                            // value of this filter thus tracks the Theme selection present when
                            // the factory runs.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "PlanningRoom/DependencyBoard/Epic/Filter/Theme_Unassigned",
                                DefaultValue = IsUnassignedValueExist(themeFilter, "0")
                            }));
                        }
                        /// <summary>
                        /// The default is given as the string "false", in the same text form every
                        /// boolean-like default in this document uses.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/IncludeClosed")]
                        internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/Filter/IncludeClosed", DefaultValue = "false" }));
                        }
                    }
                    /// <summary>
                    /// More is a sibling of Filter under Epic, and its path segment follows that
                    /// nesting: PlanningRoom/DependencyBoard/Epic/More/Priority.
                    /// </summary>
                    internal static class More
                    {
                        /// <summary>
                        /// Profile-backed like the Epic filters, with no default value.
                        /// </summary>
                        [ResolverName("PlanningRoom/DependencyBoard/Epic/More/Priority")]
                        internal static IFilterResolver Priority(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/DependencyBoard/Epic/More/Priority" }));
                        }
                    }
                }
            }
            internal static class IssueList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Instead of a single resolver, this hands CascadeResolver two creator
                    /// delegates in a fixed order, PanelOwner first and SelectedParticipant second.
                    /// Reordering the array changes the order in which the cascade receives them.
                    /// </summary>
                    [ResolverName("PlanningRoom/IssueList/Filter/Owner")]
                    internal static IFilterResolver Owner(IFilterMeta filterMeta)
                    {
                        return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration
                        {
                            Name = "PlanningRoom/IssueList/Filter/Owner",
                            ResolverCreators = new Func<IFilterMeta, IFilterResolver>[] { PanelOwner, SelectedParticipant }
                        }));
                    }
                    /// <summary>
                    /// Private and without a ResolverName attribute, so within this class it is
                    /// used only as a creator for Owner. Its Name equals the cascade's own Name,
                    /// which puts both the cascade and this inner resolver under
                    /// PlanningRoom/IssueList/Filter/Owner.
                    /// </summary>
                    private static IFilterResolver PanelOwner(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/IssueList/Filter/Owner" }));
                    }
                    /// <summary>
                    /// No DefaultValue, unlike Inactive just below, which starts from "false".
                    /// </summary>
                    [ResolverName("PlanningRoom/IssueList/Filter/Team")]
                    internal static IFilterResolver Team(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/IssueList/Filter/Team" }));
                    }
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("PlanningRoom/IssueList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/IssueList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
            /// <summary>
            /// Has the same Owner and Inactive shapes as IssueList but no Team filter. It names
            /// SelectedParticipant through its full ResolverManager.PlanningRoom path rather than
            /// unqualified.
            /// </summary>
            internal static class RequestList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Cascades over this list's own PanelOwner and then SelectedParticipant, in
                    /// that order, under the RequestList path.
                    /// </summary>
                    [ResolverName("PlanningRoom/RequestList/Filter/Owner")]
                    internal static IFilterResolver Owner(IFilterMeta filterMeta)
                    {
                        return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration
                        {
                            Name = "PlanningRoom/RequestList/Filter/Owner",
                            ResolverCreators = new Func<IFilterMeta, IFilterResolver>[] { PanelOwner, ResolverManager.PlanningRoom.SelectedParticipant }
                        }));
                    }
                    /// <summary>
                    /// A separate private copy of IssueList's PanelOwner that differs only in the
                    /// path, so each list's panel owner is configured under its own name.
                    /// </summary>
                    private static IFilterResolver PanelOwner(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/RequestList/Filter/Owner" }));
                    }
                    /// <summary>
                    /// Profile-backed with the text default "false", matching IssueList's Inactive
                    /// apart from the path.
                    /// </summary>
                    [ResolverName("PlanningRoom/RequestList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "PlanningRoom/RequestList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
        }// PlanningRoom
        internal static partial class Admin
        {
            /// <summary>
            /// Author has no Filter level between the list and the field, so its registered name is
            /// the three-segment Admin/Publication/Author.
            /// </summary>
            internal static class Publication
            {
                [ResolverName("Admin/Publication/Author")]
                internal static IFilterResolver Author(IFilterMeta filterMeta)
                {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/Publication/Author" }));
                }
            }
            internal static class BuildProjectList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("Admin/BuildProjectList/Filter/Closed")]
                    internal static IFilterResolver Closed(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/BuildProjectList/Filter/Closed", DefaultValue = "false" }));
                    }
                }
            }
            internal static class CustomListTypesList
            {
                internal static class Default
                {
                    /// <summary>
                    /// Returns a ReadOnlyValueResolver holding "true" and does not pass it through
                    /// Inject. filterMeta is accepted only to match the factory signature and is
                    /// not used, so every call yields the same name and value.
                    /// </summary>
                    [ResolverName("Admin/CustomListTypesList/Default/IsCanned")]
                    internal static IFilterResolver IsCanned(IFilterMeta filterMeta)
                    {
                        return new ReadOnlyValueResolver("Admin/CustomListTypesList/Default/IsCanned", "true");
                    }
                }
            }
            internal static class MemberList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with default "false". Only IsNotCollaborator below in this
                    /// class is a fixed value.
                    /// </summary>
                    [ResolverName("Admin/MemberList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/MemberList/Filter/Inactive", DefaultValue = "false" }));
                    }
                    /// <summary>
                    /// Fixed at "true" without Inject and without using filterMeta, unlike the
                    /// Inactive and Protected filters around it.
                    /// </summary>
                    [ResolverName("Admin/MemberList/Filter/IsNotCollaborator")]
                    internal static IFilterResolver IsNotCollaborator(IFilterMeta filterMeta)
                    {
                        return new ReadOnlyValueResolver("Admin/MemberList/Filter/IsNotCollaborator", "true");
                    }
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("Admin/MemberList/Filter/Protected")]
                    internal static IFilterResolver Protected(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/MemberList/Filter/Protected", DefaultValue = "false" }));
                    }
                }
            }
            internal static class MemberGroups
            {
                internal static class Filter
                {
                    /// <summary>
                    /// The Configuration() form with empty parentheses builds the same object as
                    /// the brace-only initializer used elsewhere. The default is again "false".
                    /// </summary>
                    [ResolverName("Admin/MemberGroups/Filter/Deleted")]
                    internal static IFilterResolver Deleted(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "Admin/MemberGroups/Filter/Deleted", DefaultValue = "false" }));
                    }
                }
            }
            internal static class GuestCollaboratorList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with default "false", while IsCollaborator in the same class
                    /// is fixed.
                    /// </summary>
                    [ResolverName("Admin/GuestCollaboratorList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/GuestCollaboratorList/Filter/Inactive", DefaultValue = "false" }));
                    }
                    /// <summary>
                    /// Like IsNotCollaborator in MemberList, a constant "true" built without
                    /// Inject, with filterMeta unused.
                    /// </summary>
                    [ResolverName("Admin/GuestCollaboratorList/Filter/IsCollaborator")]
                    internal static IFilterResolver IsCollaborator(IFilterMeta filterMeta)
                    {
                        return new ReadOnlyValueResolver("Admin/GuestCollaboratorList/Filter/IsCollaborator", "true");
                    }
                }
            }
            internal static class MemberRoleList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with no default value. ProjectMemberList and
                    /// ProjectRoleByMemberList repeat this MemberGroup shape under their own paths.
                    /// </summary>
                    [ResolverName("Admin/MemberRoleList/Filter/MemberGroup")]
                    internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/MemberRoleList/Filter/MemberGroup" }));
                    }
                }
            }
            internal static class MemberRoleProjectList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("Admin/MemberRoleProjectList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/MemberRoleProjectList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
            internal static class MetaAssetTypesList
            {
                internal static class SubQuery
                {
                    /// <summary>
                    /// The value comes from a delegate instead of a stored profile value, and
                    /// filterMeta is not passed to LambdaResolver.
                    /// </summary>
                    [ResolverName("Admin/MetaAssetTypesList/SubQuery/MetaDate")]
                    internal static IFilterResolver MetaDate(IFilterMeta filterMeta)
                    {
                        return Inject(new LambdaResolver(new LambdaResolver.Configuration()
                        {
                            Name = "Admin/MetaAssetTypesList/SubQuery/MetaDate",
                            GetValue = () =>
                            {
                                // The publisher is fetched from the service locator inside the
                                // delegate, so both the lookup and the LastPublished read happen
                                // each time the delegate runs, not when the resolver is built.
                                IMetaPublisher publisher = ServiceLocator.Locator.Resolve<IMetaPublisher>();
                                DateTime? published = publisher.LastPublished;
                                // A null LastPublished yields "-". A set date is turned into text
                                // by MetaPublisher.SerializeVersion, so a moment with no
                                // publication is still reported as a value rather than a null.
                                return published.HasValue
                                           ? MetaPublisher.SerializeVersion(published.Value)
                                           : "-";
                            }
                        }));
                    }
                }
            }
            internal static class ProjectList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("Admin/ProjectList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectList/Filter/Inactive", DefaultValue = "false" }));
                    }
                    /// <summary>
                    /// Declared public, but its effective accessibility stays internal because
                    /// every enclosing class is internal. It has no default value.
                    /// </summary>
                    [ResolverName("Admin/ProjectList/Filter/PlanningLevel")]
                    public static IFilterResolver PlanningLevel(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectList/Filter/PlanningLevel" }));
                    }
                }
            }
            internal static class ProjectMemberList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with no default, under the ProjectMemberList path.
                    /// </summary>
                    [ResolverName("Admin/ProjectMemberList/Filter/MemberGroup")]
                    internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectMemberList/Filter/MemberGroup" }));
                    }
                }
            }
            internal static class ProjectMemberTreeList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with default "false". The tree list keeps its own name,
                    /// separate from ProjectMemberList.
                    /// </summary>
                    [ResolverName("Admin/ProjectMemberTreeList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectMemberTreeList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
            internal static class ProjectRoleByMemberList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with no default value.
                    /// </summary>
                    [ResolverName("Admin/ProjectRoleByMemberList/Filter/MemberGroup")]
                    internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectRoleByMemberList/Filter/MemberGroup" }));
                    }
                }
            }
            internal static class ProjectRoleList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with the text default "false".
                    /// </summary>
                    [ResolverName("Admin/ProjectRoleList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectRoleList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
            internal static class ProjectTeamList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// This list names its flag Closed while ProjectTeamTreeList below uses
                    /// Inactive. Both default to "false" under different paths.
                    /// </summary>
                    [ResolverName("Admin/ProjectTeamList/Filter/Closed")]
                    internal static IFilterResolver Closed(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectTeamList/Filter/Closed", DefaultValue = "false" }));
                    }
                }
            }
            internal static class ProjectTeamTreeList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// Profile-backed with default "false".
                    /// </summary>
                    [ResolverName("Admin/ProjectTeamTreeList/Filter/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ProjectTeamTreeList/Filter/Inactive", DefaultValue = "false" }));
                    }
                }
            }
            internal static class ScheduleList
            {
                internal static class Filter
                {
                    /// <summary>
                    /// The flag is named ShowClosed, but its default is the same text "false" used
                    /// by the other admin flags.
                    /// </summary>
                    [ResolverName("Admin/ScheduleList/Filter/ShowClosed")]
                    internal static IFilterResolver ShowClosed(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/ScheduleList/Filter/ShowClosed", DefaultValue = "false" }));
                    }
                }
            }
            internal static partial class PermittedApplicationList
            {
                internal static partial class Filter
                {
                    /// <summary>
                    /// Profile-backed with the text default "false", under the
                    /// PermittedApplicationList path.
                    /// </summary>
                    [ResolverName("Admin/PermittedApplicationList/Filter/Closed")]
                    internal static IFilterResolver Closed(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Admin/PermittedApplicationList/Filter/Closed", DefaultValue = "false" }));
                    }
                }
            }
        }// Admin
    }// ResolverManager
}
