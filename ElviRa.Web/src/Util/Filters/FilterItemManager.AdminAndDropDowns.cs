/*
 * Builds named filter items for admin lists, build-run pickers, detail lists, parent drop-downs,
 * idea lists and home-page lists, with one static factory method per item. Each method takes an
 * IFilterMeta and returns a new DefaultItem made of three parts: a slash-separated path name, a
 * resolver from ResolverManager and a renderer from RendererManager. Both the resolver and the
 * renderer are built from the same filterMeta. The nested static classes follow the segments of
 * those paths. No fields exist, so calls share no state and can run in any order.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {

        internal static partial class Admin {
            
            /// <summary>
            /// The path string reads Admin/Publication/Author, while the class and method
            /// identifiers are Publicaton and Memeber. Only the string literals carry the item
            /// name, so renaming the identifiers leaves the name unchanged.
            /// </summary>
            internal static class Publicaton {
                /// <summary>
                /// In each method here the FilterItemName attribute value and the first DefaultItem
                /// argument are the same literal. When adding or renaming an item, change both
                /// together so the attribute and the item's own name keep matching.
                /// </summary>
                [FilterItemName("Admin/Publication/Author")]
                internal static IFilterItem Memeber(IFilterMeta filterMeta) {
                    // C# evaluates arguments left to right, so the resolver factory runs before
                    // the renderer factory. Both receive the caller's filterMeta unchanged. Here
                    // both come from the Admin.Publication.Author branch, so this item shares
                    // neither piece with any other item.
                    return new DefaultItem("Admin/Publication/Author", ResolverManager.Admin.Publication.Author(filterMeta), RendererManager.Admin.Publication.Author(filterMeta));
                }
            }
            /// <summary>
            /// Both items under this class pair a resolver specific to the member list with a
            /// renderer taken directly from RendererManager's top level rather than from an Admin
            /// branch.
            /// </summary>
            internal static class MemberList {

                internal static class Filter {
                    /// <summary>
                    /// ShowInactiveMembers is also the renderer for the guest collaborator Inactive
                    /// item and for both member-group AssignMember and RemoveMember Inactive items.
                    /// A change to that renderer affects all four, while each keeps its own
                    /// resolver.
                    /// </summary>
                    [FilterItemName("Admin/MemberList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/MemberList/Filter/Inactive", ResolverManager.Admin.MemberList.Filter.Inactive(filterMeta), RendererManager.ShowInactiveMembers(filterMeta));
                    }
                    /// <summary>
                    /// The Protected item is the only one that uses ShowProtectedMembers, so its
                    /// renderer and its resolver are used by this item alone.
                    /// </summary>
                    [FilterItemName("Admin/MemberList/Filter/Protected")]
                    internal static IFilterItem Protected(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/MemberList/Filter/Protected", ResolverManager.Admin.MemberList.Filter.Protected(filterMeta), RendererManager.ShowProtectedMembers(filterMeta));
                    }
                }
            }
            /// <summary>
            /// Only one item exists here. Its renderer, ShowDeletedMemberGroups, is not used by any
            /// other item.
            /// </summary>
            internal static class MemberGroups {

                internal static class Filter {
                    /// <summary>
                    /// The resolver path includes the Filter segment, matching the name string,
                    /// while the renderer is taken from RendererManager's top level.
                    /// </summary>
                    [FilterItemName("Admin/MemberGroups/Filter/Deleted")]
                    internal static IFilterItem Deleted(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/MemberGroups/Filter/Deleted", ResolverManager.Admin.MemberGroups.Filter.Deleted(filterMeta), RendererManager.ShowDeletedMemberGroups(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The guest collaborator list has its own resolver branch but reuses the member-list
            /// renderer ShowInactiveMembers. The rendered control is the same, and only the
            /// resolver decides what the filter does to this list.
            /// </summary>
            internal static class GuestCollaboratorList {

                internal static class Filter {
                    [FilterItemName("Admin/GuestCollaboratorList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/GuestCollaboratorList/Filter/Inactive", ResolverManager.Admin.GuestCollaboratorList.Filter.Inactive(filterMeta), RendererManager.ShowInactiveMembers(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The resolver comes from ResolverManager.Admin.MemberRoleList.Filter, but the
            /// renderer path RendererManager.Admin.MemberRoleList.MemberGroup has no Filter
            /// segment. Keep each manager's own nesting when adding siblings.
            /// </summary>
            internal static class MemberRoleList {

                internal static class Filter {
                    [FilterItemName("Admin/MemberRoleList/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/MemberRoleList/Filter/MemberGroup", ResolverManager.Admin.MemberRoleList.Filter.MemberGroup(filterMeta), RendererManager.Admin.MemberRoleList.MemberGroup(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The Inactive name is paired with ShowClosedProjects, not ShowInactiveMembers. The
            /// same pairing holds for ProjectList, ProjectMemberTreeList, ProjectRoleList,
            /// ProjectTeamTreeList and both ProjectGroupList scope items. All seven Inactive items
            /// depend on that one renderer.
            /// </summary>
            internal static class MemberRoleProjectList {

                internal static class Filter {
                    [FilterItemName("Admin/MemberRoleProjectList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/MemberRoleProjectList/Filter/Inactive", ResolverManager.Admin.MemberRoleProjectList.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                    }
                }
            }
            /// <summary>
            /// Two items share this class. Inactive reuses the shared closed-projects renderer,
            /// while PlanningLevel has its own resolver and renderer under the Admin.ProjectList
            /// branches.
            /// </summary>
            internal static class ProjectList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectList/Filter/Inactive", ResolverManager.Admin.ProjectList.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                    }
                    /// <summary>
                    /// The renderer path RendererManager.Admin.ProjectList.PlanningLevel skips the
                    /// Filter segment that the resolver path and the name both contain.
                    /// </summary>
                    [FilterItemName("Admin/ProjectList/Filter/PlanningLevel")]
                    internal static IFilterItem PlanningLevel(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectList/Filter/PlanningLevel", ResolverManager.Admin.ProjectList.Filter.PlanningLevel(filterMeta), RendererManager.Admin.ProjectList.PlanningLevel(filterMeta));
                    }
                }
            }
            /// <summary>
            /// This item follows the same layout as the MemberRoleList and ProjectRoleByMemberList
            /// MemberGroup items. Each of the three has its own resolver and its own renderer under
            /// its list's Admin branch, so none of them shares a renderer.
            /// </summary>
            internal static class ProjectMemberList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectMemberList/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectMemberList/Filter/MemberGroup", ResolverManager.Admin.ProjectMemberList.Filter.MemberGroup(filterMeta), RendererManager.Admin.ProjectMemberList.MemberGroup(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The tree list uses the same ShowClosedProjects renderer as the flat project lists,
            /// paired with a resolver from its own branch.
            /// </summary>
            internal static class ProjectMemberTreeList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectMemberTreeList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectMemberTreeList/Filter/Inactive", ResolverManager.Admin.ProjectMemberTreeList.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The resolver and renderer both live under the ProjectRoleByMemberList branch. As
            /// elsewhere, the renderer branch has no Filter level.
            /// </summary>
            internal static class ProjectRoleByMemberList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectRoleByMemberList/Filter/MemberGroup")]
                    internal static IFilterItem MemberGroup(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectRoleByMemberList/Filter/MemberGroup", ResolverManager.Admin.ProjectRoleByMemberList.Filter.MemberGroup(filterMeta), RendererManager.Admin.ProjectRoleByMemberList.MemberGroup(filterMeta));
                    }
                }
            }
            
            /// <summary>
            /// This is another Inactive item that renders through ShowClosedProjects with a
            /// list-specific resolver.
            /// </summary>
            internal static class ProjectRoleList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectRoleList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectRoleList/Filter/Inactive", ResolverManager.Admin.ProjectRoleList.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                    }
                }
            }
            /// <summary>
            /// This item follows the same pattern as ProjectMemberTreeList, differing only in the
            /// path string and the resolver branch.
            /// </summary>
            internal static class ProjectTeamTreeList {

                internal static class Filter {
                    [FilterItemName("Admin/ProjectTeamTreeList/Filter/Inactive")]
                    internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ProjectTeamTreeList/Filter/Inactive", ResolverManager.Admin.ProjectTeamTreeList.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                    }
                }
            }
            /// <summary>
            /// Unlike the other show-closed items, this one does not use a top-level Show*
            /// renderer. Both factories come from an Admin.ScheduleList.Filter branch, so the
            /// resolver path, the renderer path and the name line up exactly.
            /// </summary>
            internal static class ScheduleList {

                internal static class Filter {
                    [FilterItemName("Admin/ScheduleList/Filter/ShowClosed")]
                    internal static IFilterItem ShowClosed(IFilterMeta filterMeta) {
                        return new DefaultItem("Admin/ScheduleList/Filter/ShowClosed", ResolverManager.Admin.ScheduleList.Filter.ShowClosed(filterMeta), RendererManager.Admin.ScheduleList.Filter.ShowClosed(filterMeta));
                    }
                }
            }
            /// <summary>
            /// The member group list has two actions, AssignMember and RemoveMember, each with its
            /// own Filter class. The action segment in the path keeps the two Inactive item names
            /// distinct even though the method names are identical.
            /// </summary>
            internal static class MemberGroupList {

                internal static class AssignMember {

                    internal static class Filter {
                        /// <summary>
                        /// The resolver comes from the AssignMember branch. The renderer is the
                        /// shared ShowInactiveMembers, so the Assign and Remove items look the same
                        /// and differ only in resolution.
                        /// </summary>
                        [FilterItemName("Admin/MemberGroupList/AssignMember/Filter/Inactive")]
                        internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                            return new DefaultItem("Admin/MemberGroupList/AssignMember/Filter/Inactive", ResolverManager.Admin.MemberGroupList.AssignMember.Filter.Inactive(filterMeta), RendererManager.ShowInactiveMembers(filterMeta));
                        }
                    }
                }
                internal static class RemoveMember {

                    internal static class Filter {
                        /// <summary>
                        /// This item mirrors the AssignMember item. Only the RemoveMember path
                        /// segment and resolver branch change, and the renderer is the same shared
                        /// one.
                        /// </summary>
                        [FilterItemName("Admin/MemberGroupList/RemoveMember/Filter/Inactive")]
                        internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                            return new DefaultItem("Admin/MemberGroupList/RemoveMember/Filter/Inactive", ResolverManager.Admin.MemberGroupList.RemoveMember.Filter.Inactive(filterMeta), RendererManager.ShowInactiveMembers(filterMeta));
                        }
                    }
                }
            }
            /// <summary>
            /// This class has the same structure as MemberGroupList, with AssignScope and
            /// RemoveScope actions. Here both Inactive items render through ShowClosedProjects
            /// instead of the member renderer.
            /// </summary>
            internal static class ProjectGroupList {

                internal static class AssignScope {

                    internal static class Filter {
                        /// <summary>
                        /// The resolver comes from the AssignScope branch, and the name path keeps
                        /// the AssignScope segment so it differs from the RemoveScope item.
                        /// </summary>
                        [FilterItemName("Admin/ProjectGroupList/AssignScope/Filter/Inactive")]
                        internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                            return new DefaultItem("Admin/ProjectGroupList/AssignScope/Filter/Inactive", ResolverManager.Admin.ProjectGroupList.AssignScope.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                        }
                    }
                }
                internal static class RemoveScope {

                    internal static class Filter {
                        /// <summary>
                        /// This is the RemoveScope counterpart, with the same renderer and a
                        /// resolver from the RemoveScope branch.
                        /// </summary>
                        [FilterItemName("Admin/ProjectGroupList/RemoveScope/Filter/Inactive")]
                        internal static IFilterItem Inactive(IFilterMeta filterMeta) {
                            return new DefaultItem("Admin/ProjectGroupList/RemoveScope/Filter/Inactive", ResolverManager.Admin.ProjectGroupList.RemoveScope.Filter.Inactive(filterMeta), RendererManager.ShowClosedProjects(filterMeta));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The StartDate and EndDate items for this select list take both their resolver and their
        /// renderer from matching BuildRunContentsSelectEndBuildRun.SelectList branches. Neither
        /// item uses a shared renderer.
        /// </summary>
        internal static class BuildRunContentsSelectEndBuildRun {

            internal static class SelectList {
                [FilterItemName("BuildRunContentsSelectEndBuildRun/SelectList/StartDate")]
                internal static IFilterItem StartDate(IFilterMeta filterMeta) {
                    // The name, resolver path and renderer path all share the same segments here,
                    // with no Filter level on either manager.
                    return new DefaultItem("BuildRunContentsSelectEndBuildRun/SelectList/StartDate", ResolverManager.BuildRunContentsSelectEndBuildRun.SelectList.StartDate(filterMeta), RendererManager.BuildRunContentsSelectEndBuildRun.SelectList.StartDate(filterMeta));
                }
                [FilterItemName("BuildRunContentsSelectEndBuildRun/SelectList/EndDate")]
                internal static IFilterItem EndDate(IFilterMeta filterMeta) {
                    return new DefaultItem("BuildRunContentsSelectEndBuildRun/SelectList/EndDate", ResolverManager.BuildRunContentsSelectEndBuildRun.SelectList.EndDate(filterMeta), RendererManager.BuildRunContentsSelectEndBuildRun.SelectList.EndDate(filterMeta));
                }
            }
        }
        /// <summary>
        /// This class has the same layout as BuildRunContentsSelectEndBuildRun. Only the first path
        /// segment differs, which keeps the four date items' names and factory branches apart.
        /// </summary>
        internal static class BuildRunContentsSelectStartBuildRun {

            internal static class SelectList {
                [FilterItemName("BuildRunContentsSelectStartBuildRun/SelectList/StartDate")]
                internal static IFilterItem StartDate(IFilterMeta filterMeta) {
                    // The start-list StartDate item reads from the Start branches of both
                    // managers, so it is independent of the End list's StartDate item.
                    return new DefaultItem("BuildRunContentsSelectStartBuildRun/SelectList/StartDate", ResolverManager.BuildRunContentsSelectStartBuildRun.SelectList.StartDate(filterMeta), RendererManager.BuildRunContentsSelectStartBuildRun.SelectList.StartDate(filterMeta));
                }
                [FilterItemName("BuildRunContentsSelectStartBuildRun/SelectList/EndDate")]
                internal static IFilterItem EndDate(IFilterMeta filterMeta) {
                    return new DefaultItem("BuildRunContentsSelectStartBuildRun/SelectList/EndDate", ResolverManager.BuildRunContentsSelectStartBuildRun.SelectList.EndDate(filterMeta), RendererManager.BuildRunContentsSelectStartBuildRun.SelectList.EndDate(filterMeta));
                }
            }
        }
        /// <summary>
        /// In this group the resolvers sit under a Filter level, for example
        /// ResolverManager.Details.TaskTestList.Filter.Closed. The item names and renderer paths
        /// have no Filter segment, as in Details/TaskTestList/Closed.
        /// </summary>
        internal static class Details {

            internal static class TaskTestList {
                [FilterItemName("Details/TaskTestList/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    // AssetType has its own renderer under RendererManager.Details.TaskTestList,
                    // while Closed uses a shared one.
                    return new DefaultItem("Details/TaskTestList/AssetType", ResolverManager.Details.TaskTestList.Filter.AssetType(filterMeta), RendererManager.Details.TaskTestList.AssetType(filterMeta));
                }
                [FilterItemName("Details/TaskTestList/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta) {
                    // ShowClosedItems is shared with ZoomInGoalScopeList's Closed item and MyHome
                    // CustomerStories' Closed item. Changes to it reach all three.
                    return new DefaultItem("Details/TaskTestList/Closed", ResolverManager.Details.TaskTestList.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            /// <summary>
            /// This class holds a single Closed item, built the same way as TaskTestList's Closed
            /// item, with only the path and resolver branch changed.
            /// </summary>
            internal static class ZoomInGoalScopeList {
                [FilterItemName("Details/ZoomInGoalScopeList/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta) {
                    return new DefaultItem("Details/ZoomInGoalScopeList/Closed", ResolverManager.Details.ZoomInGoalScopeList.Filter.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
        }
        /// <summary>
        /// The drop-down items for choosing a parent or scope mostly reuse the top-level
        /// IterationDropdown, ThemeDropdown and ScopeDropdown renderers. The exceptions are
        /// ScopeSchedule and every AssetType item, each of which gets a renderer from its own
        /// DropDowns branch.
        /// </summary>
        internal static class DropDowns {

            /// <summary>
            /// Both factories come from the DropDowns.ScopeSchedule branch, so this item shares no
            /// renderer with the other drop-downs.
            /// </summary>
            internal static class ScopeSchedule {
                [FilterItemName("DropDowns/ScopeSchedule/ScheduleForParentScope")]
                internal static IFilterItem ScheduleForParentScope(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/ScopeSchedule/ScheduleForParentScope", ResolverManager.DropDowns.ScopeSchedule.ScheduleForParentScope(filterMeta), RendererManager.DropDowns.ScopeSchedule.ScheduleForParentScope(filterMeta));
                }
            }
            /// <summary>
            /// EpicSuper and StorySuper each have one Scope item. They render through the same
            /// ScopeDropdown but resolve through their own branches.
            /// </summary>
            internal static class EpicSuper {
                [FilterItemName("DropDowns/EpicSuper/Scope")]
                internal static IFilterItem Scope(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/EpicSuper/Scope", ResolverManager.DropDowns.EpicSuper.Scope(filterMeta), RendererManager.ScopeDropdown(filterMeta));
                }
            }
            internal static class StorySuper {
                [FilterItemName("DropDowns/StorySuper/Scope")]
                internal static IFilterItem Scope(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/StorySuper/Scope", ResolverManager.DropDowns.StorySuper.Scope(filterMeta), RendererManager.ScopeDropdown(filterMeta));
                }
            }
            /// <summary>
            /// This class has three items. Iteration and Theme use the shared renderers, while
            /// AssetType uses RendererManager.DropDowns.TaskParent.AssetTypeDropdown. TestParent
            /// and TestTemplateParent repeat this exact layout.
            /// </summary>
            internal static class TaskParent {
                [FilterItemName("DropDowns/TaskParent/Iteration")]
                internal static IFilterItem Iteration(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TaskParent/Iteration", ResolverManager.DropDowns.TaskParent.Iteration(filterMeta), RendererManager.IterationDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TaskParent/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TaskParent/Theme", ResolverManager.DropDowns.TaskParent.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TaskParent/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    // The AssetType renderer is tied to this parent type. Changing it does not
                    // affect the other parents' asset-type drop-downs.
                    return new DefaultItem("DropDowns/TaskParent/AssetType", ResolverManager.DropDowns.TaskParent.AssetType(filterMeta), RendererManager.DropDowns.TaskParent.AssetTypeDropdown(filterMeta));
                }
            }
            /// <summary>
            /// The first item here is named Timebox, and its resolver is
            /// DropDowns.TaskTemplateParent.Timebox. Its renderer is still IterationDropdown, the
            /// one the Iteration items of the other parent classes use.
            /// </summary>
            internal static class TaskTemplateParent {
                [FilterItemName("DropDowns/TaskTemplateParent/Timebox")]
                internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                    // Because the renderer is shared, this item draws the same control as the
                    // TaskParent, TestParent and TestTemplateParent Iteration items. Only the
                    // resolver branch and name differ.
                    return new DefaultItem("DropDowns/TaskTemplateParent/Timebox", ResolverManager.DropDowns.TaskTemplateParent.Timebox(filterMeta), RendererManager.IterationDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TaskTemplateParent/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TaskTemplateParent/Theme", ResolverManager.DropDowns.TaskTemplateParent.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TaskTemplateParent/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TaskTemplateParent/AssetType", ResolverManager.DropDowns.TaskTemplateParent.AssetType(filterMeta), RendererManager.DropDowns.TaskTemplateParent.AssetTypeDropdown(filterMeta));
                }
            }
            /// <summary>
            /// This class has the same three-item layout as TaskParent, with the TestParent segment
            /// in each name and resolver path.
            /// </summary>
            internal static class TestParent {
                [FilterItemName("DropDowns/TestParent/Iteration")]
                internal static IFilterItem Iteration(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestParent/Iteration", ResolverManager.DropDowns.TestParent.Iteration(filterMeta), RendererManager.IterationDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TestParent/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestParent/Theme", ResolverManager.DropDowns.TestParent.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TestParent/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestParent/AssetType", ResolverManager.DropDowns.TestParent.AssetType(filterMeta), RendererManager.DropDowns.TestParent.AssetTypeDropdown(filterMeta));
                }
            }
            /// <summary>
            /// This class has the same three-item layout again, under the TestTemplateParent
            /// segment. Unlike TaskTemplateParent, its first item is called Iteration.
            /// </summary>
            internal static class TestTemplateParent {
                [FilterItemName("DropDowns/TestTemplateParent/Iteration")]
                internal static IFilterItem Iteration(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestTemplateParent/Iteration", ResolverManager.DropDowns.TestTemplateParent.Iteration(filterMeta), RendererManager.IterationDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TestTemplateParent/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestTemplateParent/Theme", ResolverManager.DropDowns.TestTemplateParent.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                [FilterItemName("DropDowns/TestTemplateParent/AssetType")]
                internal static IFilterItem AssetType(IFilterMeta filterMeta) {
                    return new DefaultItem("DropDowns/TestTemplateParent/AssetType", ResolverManager.DropDowns.TestTemplateParent.AssetType(filterMeta), RendererManager.DropDowns.TestTemplateParent.AssetTypeDropdown(filterMeta));
                }
            }
        }
        /// <summary>
        /// The idea-list filters mostly have renderers under RendererManager.Ideas branches. The
        /// IdeaRelationships Scope items are the exception, rendering through the top-level
        /// ScopeDropdown.
        /// </summary>
        internal static class Ideas {

            internal static class IdeaList {
                /// <summary>
                /// Status, Category and Forum each draw their resolver and renderer from the
                /// Ideas.IdeaList branch of the matching manager.
                /// </summary>
                [FilterItemName("Ideas/IdeaList/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    return new DefaultItem("Ideas/IdeaList/Status", ResolverManager.Ideas.IdeaList.Status(filterMeta), RendererManager.Ideas.IdeaList.Status(filterMeta));
                }
                [FilterItemName("Ideas/IdeaList/Category")]
                internal static IFilterItem Category(IFilterMeta filterMeta) {
                    return new DefaultItem("Ideas/IdeaList/Category", ResolverManager.Ideas.IdeaList.Category(filterMeta), RendererManager.Ideas.IdeaList.Category(filterMeta));
                }
                [FilterItemName("Ideas/IdeaList/Forum")]
                internal static IFilterItem Forum(IFilterMeta filterMeta) {
                    return new DefaultItem("Ideas/IdeaList/Forum", ResolverManager.Ideas.IdeaList.Forum(filterMeta), RendererManager.Ideas.IdeaList.Forum(filterMeta));
                }
                [FilterItemName("Ideas/IdeaList/ShowInappropriate")]
                internal static IFilterItem ShowInappropriate(IFilterMeta filterMeta) {
                    // The renderer is RendererManager.Ideas.ShowInappropriate, one level above the
                    // IdeaList branch. The IdeaUserIdeasList item shares it.
                    return new DefaultItem("Ideas/IdeaList/ShowInappropriate", ResolverManager.Ideas.IdeaList.ShowInappropriate(filterMeta), RendererManager.Ideas.ShowInappropriate(filterMeta));
                }
            }
            /// <summary>
            /// This class has one item that shares the ShowInappropriate renderer with IdeaList.
            /// The two lists differ only in their resolvers.
            /// </summary>
            internal static class IdeaUserIdeasList {
                [FilterItemName("Ideas/IdeaUserIdeasList/ShowInappropriate")]
                internal static IFilterItem ShowInappropriate(IFilterMeta filterMeta) {
                    return new DefaultItem("Ideas/IdeaUserIdeasList/ShowInappropriate", ResolverManager.Ideas.IdeaUserIdeasList.ShowInappropriate(filterMeta), RendererManager.Ideas.ShowInappropriate(filterMeta));
                }
            }
            /// <summary>
            /// Both the resolver and the renderer for ShowSuspended come from the IdeaUserList
            /// branches, and no other item uses them.
            /// </summary>
            internal static class IdeaUserList {
                [FilterItemName("Ideas/IdeaUserList/ShowSuspended")]
                internal static IFilterItem ShowSuspended(IFilterMeta filterMeta) {
                    return new DefaultItem("Ideas/IdeaUserList/ShowSuspended", ResolverManager.Ideas.IdeaUserList.ShowSuspended(filterMeta), RendererManager.Ideas.IdeaUserList.ShowSuspended(filterMeta));
                }
            }
            /// <summary>
            /// This class groups the assign-dialog versions of Status, Category and Forum. Their
            /// names mirror IdeaList, but every resolver and renderer comes from the
            /// BaseAssetIdeaList.Assign branches.
            /// </summary>
            internal static class BaseAssetIdeaList {

                internal static class Assign {
                    [FilterItemName("Ideas/BaseAssetIdeaList/Assign/Status")]
                    internal static IFilterItem Status(IFilterMeta filterMeta) {
                        return new DefaultItem("Ideas/BaseAssetIdeaList/Assign/Status", ResolverManager.Ideas.BaseAssetIdeaList.Assign.Status(filterMeta), RendererManager.Ideas.BaseAssetIdeaList.Assign.Status(filterMeta));
                    }
                    [FilterItemName("Ideas/BaseAssetIdeaList/Assign/Category")]
                    internal static IFilterItem Category(IFilterMeta filterMeta) {
                        return new DefaultItem("Ideas/BaseAssetIdeaList/Assign/Category", ResolverManager.Ideas.BaseAssetIdeaList.Assign.Category(filterMeta), RendererManager.Ideas.BaseAssetIdeaList.Assign.Category(filterMeta));
                    }
                    [FilterItemName("Ideas/BaseAssetIdeaList/Assign/Forum")]
                    internal static IFilterItem Forum(IFilterMeta filterMeta) {
                        return new DefaultItem("Ideas/BaseAssetIdeaList/Assign/Forum", ResolverManager.Ideas.BaseAssetIdeaList.Assign.Forum(filterMeta), RendererManager.Ideas.BaseAssetIdeaList.Assign.Forum(filterMeta));
                    }
                }
            }
            /// <summary>
            /// This class covers requests, stories and epics, each with an Assign class. All three
            /// Scope items render through the shared ScopeDropdown, while their resolvers stay
            /// list-specific.
            /// </summary>
            internal static class IdeaRelationships {

                internal static class IdeaRequestsList {

                    internal static class Assign {
                        [FilterItemName("Ideas/IdeaRelationships/IdeaRequestsList/Assign/Scope")]
                        internal static IFilterItem Scope(IFilterMeta filterMeta) {
                            return new DefaultItem("Ideas/IdeaRelationships/IdeaRequestsList/Assign/Scope", ResolverManager.Ideas.IdeaRelationships.IdeaRequestsList.Assign.Scope(filterMeta), RendererManager.ScopeDropdown(filterMeta));
                        }
                    }
                }
                internal static class IdeaStoriesList {

                    internal static class Assign {
                        [FilterItemName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Scope")]
                        internal static IFilterItem Scope(IFilterMeta filterMeta) {
                            return new DefaultItem("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Scope", ResolverManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.Scope(filterMeta), RendererManager.ScopeDropdown(filterMeta));
                        }
                        [FilterItemName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme")]
                        internal static IFilterItem Theme(IFilterMeta filterMeta) {
                            // The stories Theme item does not use the top-level ThemeDropdown. Its
                            // renderer comes from the IdeaStoriesList.Assign branch, unlike the
                            // drop-down and home-page Theme items.
                            return new DefaultItem("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme", ResolverManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.Theme(filterMeta), RendererManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.ThemeDropdown(filterMeta));
                        }
                    }
                }
                internal static class IdeaEpicsList {

                    internal static class Assign {
                        /// <summary>
                        /// The epics Scope item is built the same way as the requests and stories
                        /// Scope items. Only the list segment in the path and resolver branch
                        /// changes.
                        /// </summary>
                        [FilterItemName("Ideas/IdeaRelationships/IdeaEpicsList/Assign/Scope")]
                        internal static IFilterItem Scope(IFilterMeta filterMeta) {
                            return new DefaultItem("Ideas/IdeaRelationships/IdeaEpicsList/Assign/Scope", ResolverManager.Ideas.IdeaRelationships.IdeaEpicsList.Assign.Scope(filterMeta), RendererManager.ScopeDropdown(filterMeta));
                        }
                    }
                }
            }
        }
        internal static partial class MyHome {

            /// <summary>
            /// All three CustomerStories items pair a branch-specific resolver with a shared
            /// top-level renderer: ThemeDropdown, StoryStatusDropdown or ShowClosedItems.
            /// </summary>
            internal static class CustomerStories {
                [FilterItemName("MyHome/CustomerStories/Theme")]
                internal static IFilterItem Theme(IFilterMeta filterMeta) {
                    return new DefaultItem("MyHome/CustomerStories/Theme", ResolverManager.MyHome.CustomerStories.Theme(filterMeta), RendererManager.ThemeDropdown(filterMeta));
                }
                [FilterItemName("MyHome/CustomerStories/Status")]
                internal static IFilterItem Status(IFilterMeta filterMeta) {
                    // StoryStatusDropdown is the renderer for this item only.
                    return new DefaultItem("MyHome/CustomerStories/Status", ResolverManager.MyHome.CustomerStories.Status(filterMeta), RendererManager.StoryStatusDropdown(filterMeta));
                }
                [FilterItemName("MyHome/CustomerStories/Closed")]
                internal static IFilterItem Closed(IFilterMeta filterMeta) {
                    return new DefaultItem("MyHome/CustomerStories/Closed", ResolverManager.MyHome.CustomerStories.Closed(filterMeta), RendererManager.ShowClosedItems(filterMeta));
                }
            }
            internal static partial class Defects {
                /// <summary>
                /// The Defects Timebox item takes its renderer from
                /// RendererManager.MyHome.Defects.TimeboxDropdown rather than the shared
                /// IterationDropdown, so it is rendered independently of the drop-down Timebox and
                /// Iteration items.
                /// </summary>
                [FilterItemName("MyHome/Defects/Timebox")]
                internal static IFilterItem Timebox(IFilterMeta filterMeta) {
                    return new DefaultItem("MyHome/Defects/Timebox", ResolverManager.MyHome.Defects.Timebox(filterMeta), RendererManager.MyHome.Defects.TimeboxDropdown(filterMeta));
                }
            }
        }
    }
}
