/*
 * Maps the planning screens' setting keys to filter resolvers backed by profile values. Each
 * static method carries a ResolverName attribute whose string equals the Name it writes into a new
 * ProfileValueResolver.Configuration. It may add a DefaultValue string, wraps the configuration in
 * a resolver, and returns whatever Inject gives back for it. Most methods build a
 * PendingProfileValueResolver from the caller's IFilterMeta and the configuration; the two
 * Default/AssetState methods build a plain ProfileValueResolver from the configuration alone. The
 * nested static classes mirror the slash-separated key path, and no state is kept between calls.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class Planning {
            internal static partial class WorkitemPlanning {
                internal static partial class Roadmapping {
                    internal static partial class Filter {
                        /// <summary>
                        /// The attribute string and the configuration Name are two separate
                        /// literals that match in every method here. Nothing derives one from the
                        /// other, so renaming a key means changing both strings, or the attribute
                        /// and the stored value will point at different names.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowParentMilestones")]
                        internal static IFilterResolver ShowParentMilestones(IFilterMeta filterMeta) {
                            // DefaultValue is the text "true", not a bool, and the configuration
                            // stores it in that form.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ShowParentMilestones", DefaultValue = "true" };
                            // filterMeta reaches the pending resolver together with the
                            // configuration. The caller gets Inject's return value, not the bare
                            // resolver, and every pending-resolver method below ends the same way.
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestonesByType")]
                        internal static IFilterResolver ShowMilestonesByType(IFilterMeta filterMeta) {
                            // The default here is the literal "-". It is the only default in this
                            // file that is neither "true", "false" nor a number, so keep the exact
                            // text when editing it.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestonesByType", DefaultValue = "-" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StaticView")]
                        internal static IFilterResolver StaticView(IFilterMeta filterMeta) {
                            // StaticView starts as "false", unlike most Roadmapping toggles, which
                            // default to "true".
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StaticView", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/PinVelocityGraph")]
                        internal static IFilterResolver PinVelocityGraph(IFilterMeta filterMeta) {
                            // PinVelocityGraph also defaults to "false". It is one of only two
                            // Roadmapping filter keys that start switched off; the other is
                            // StaticView.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/PinVelocityGraph", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestones")]
                        internal static IFilterResolver ShowMilestones(IFilterMeta filterMeta) {
                            // ShowMilestones has its own key, separate from ShowParentMilestones.
                            // Both default to "true", and the two values are stored independently.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestones", DefaultValue = "true" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowRollupSwag")]
                        internal static IFilterResolver ShowRollupSwag(IFilterMeta filterMeta) {
                            // ShowRollupSwag follows the same pattern, with default "true".
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ShowRollupSwag", DefaultValue = "true" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/HideEmptyRows")]
                        internal static IFilterResolver HideEmptyRows(IFilterMeta filterMeta) {
                            // AllowReset = true is set only here among all the configurations in
                            // this file. Every other method leaves AllowReset at whatever value
                            // Configuration itself gives it.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Filter/HideEmptyRows", DefaultValue = "true", AllowReset = true };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                    /// <summary>
                    /// Holds the Roadmapping resize keys. The two collapse settings carry no
                    /// DefaultValue, while EnableExpandCollapse defaults to "true".
                    /// </summary>
                    internal static class Resize {
                        /// <summary>
                        /// The key reads CollapsedRows while the method is named CollpasedRows. The
                        /// key comes only from the string literals, so renaming the method leaves
                        /// the stored key unchanged.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedRows")]
                        internal static IFilterResolver CollpasedRows(IFilterMeta filterMeta) {
                            // No DefaultValue is given, so the configuration keeps whatever value
                            // its own initializer assigns to that property. The same holds for
                            // every method below that sets only Name.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedRows" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedColumns")]
                        internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
                            // CollapsedColumns mirrors CollapsedRows, with no default and a
                            // sibling key under the same Resize path.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedColumns" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Resize/EnableExpandCollapse")]
                        internal static IFilterResolver EnableExpandCollapse(IFilterMeta filterMeta) {
                            // EnableExpandCollapse is the only Resize key in this file with a
                            // default, which is "true".
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/Roadmapping/Resize/EnableExpandCollapse", DefaultValue = "true" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                }
                /// <summary>
                /// ProjectTimeline splits its keys into Default, whose setting is built without
                /// filterMeta, and Filter, whose settings all use pending resolvers.
                /// </summary>
                internal static class ProjectTimeline {
                    internal static class Default {
                        [ResolverName("Planning/WorkitemPlanning/ProjectTimeline/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            // Unlike the filter methods, this one ignores filterMeta and hands
                            // only the configuration to a plain ProfileValueResolver. Adding
                            // filterMeta here would mean switching to the pending resolver type
                            // used elsewhere.
                            var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/ProjectTimeline/Default/AssetState", DefaultValue = "true" };
                            return Inject(new ProfileValueResolver(config));
                        }
                    }
                    internal static class Filter {
                        [ResolverName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta) {
                            // Status has no default; see the note on default-less configurations
                            // above.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/ProjectTimeline/Filter/Status" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/ProjectTimeline/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            // The Owner key is repeated under IssueList, RequestList, RequestBoard
                            // and TaskTestList. Each uses a distinct full path, so the values are
                            // stored apart and do not affect each other.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/ProjectTimeline/Filter/Owner" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/ProjectTimeline/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            // ShowClosed defaults to "false", and RequestBoard's ShowClosed key
                            // below uses the same default.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/ProjectTimeline/Filter/ShowClosed", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/ProjectTimeline/Filter/PlanningLevel")]
                        internal static IFilterResolver PlanningLevel(IFilterMeta filterMeta) {
                            // PlanningLevel carries no default, the last ProjectTimeline filter
                            // key.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/ProjectTimeline/Filter/PlanningLevel" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                }
                /// <summary>
                /// IssueList has three filter keys. Owner and Team have no default, and Inactive
                /// defaults to "false".
                /// </summary>
                internal static class IssueList {
                    internal static class Filter {
                        [ResolverName("Planning/WorkitemPlanning/IssueList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/IssueList/Filter/Owner" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/IssueList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta) {
                            // Team appears here and under TaskTestList. The two keys differ in
                            // their list segment and hold separate values.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/IssueList/Filter/Team" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/IssueList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                            // Inactive defaults to "false", the same as RequestList's Inactive
                            // below.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/IssueList/Filter/Inactive", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                }
                /// <summary>
                /// RequestList repeats IssueList's Owner and Inactive keys under its own path, with
                /// the same defaults.
                /// </summary>
                internal static class RequestList {
                    internal static class Filter {
                        [ResolverName("Planning/WorkitemPlanning/RequestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestList/Filter/Owner" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/RequestList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                            // This default matches IssueList's Inactive, but the two are
                            // independent keys.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestList/Filter/Inactive", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                }
                /// <summary>
                /// RequestBoard is the only section here with all three groups: Default, Filter and
                /// Resize.
                /// </summary>
                internal static class RequestBoard {
                    internal static class Default {
                        [ResolverName("Planning/WorkitemPlanning/RequestBoard/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            // This follows the same pattern as ProjectTimeline's
                            // Default/AssetState: a plain ProfileValueResolver with no filterMeta
                            // and default "true". The key differs only in its RequestBoard
                            // segment.
                            var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestBoard/Default/AssetState", DefaultValue = "true" };
                            return Inject(new ProfileValueResolver(config));
                        }
                    }

                    internal static class Filter {
                        [ResolverName("Planning/WorkitemPlanning/RequestBoard/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestBoard/Filter/Owner" };
                            // Owner on the board has no default, like the other Owner keys in this
                            // file.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/RequestBoard/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            // ShowClosed defaults to "false", matching ProjectTimeline's
                            // ShowClosed.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestBoard/Filter/ShowClosed", DefaultValue = "false" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                    /// <summary>
                    /// RequestBoard's Resize holds only the two collapse keys. Unlike Roadmapping's
                    /// Resize, it has no EnableExpandCollapse key.
                    /// </summary>
                    internal static class Resize {
                        [ResolverName("Planning/WorkitemPlanning/RequestBoard/Resize/CollapsedColumns")]
                        internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestBoard/Resize/CollapsedColumns" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/RequestBoard/Resize/CollapsedRows")]
                        internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/RequestBoard/Resize/CollapsedRows" };
                            // The key and the method name agree here, so this method does not
                            // share the spelling difference of the Roadmapping CollpasedRows
                            // method.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                    }
                }
                internal static partial class TaskTestList {
                    /// <summary>
                    /// TaskTestList has twelve filter keys. Only Closed, AssetState and
                    /// ShowTasksAndTests set a DefaultValue; all the rest rely on the
                    /// Configuration's own default.
                    /// </summary>
                    internal static class Filter {
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Timebox" };
                            // Timebox, Team, Theme and Epic are keys without defaults and follow
                            // the same pending-resolver pattern.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Team" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Theme" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Epic" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Status" };
                            // Status has no default here, the same as ProjectTimeline's Status,
                            // but the two are stored under separate paths.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Owner" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/Closed", DefaultValue = "false" };
                            // Closed defaults to "false". Its key name differs from the ShowClosed
                            // keys elsewhere, so it is a separate setting.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            // The default is the string "64", not a number. Unlike the
                            // Default/AssetState keys above, this AssetState uses a pending
                            // resolver with filterMeta, and its default is not "true".
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/AssetState", DefaultValue = "64" };
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/AssetType")]
                        internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/AssetType" };
                            // AssetType has no default, and it is stored separately from
                            // AssetState.
                            return Inject(new PendingProfileValueResolver (filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/ShowTasksAndTests")]
                        internal static IFilterResolver ShowTasksAndTests(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/ShowTasksAndTests", DefaultValue = "false" };
                            // ShowTasksAndTests defaults to "false".
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            // EffectiveAssetState has its own key with no default. Nothing in this
                            // code ties its value to the AssetState key above.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/EffectiveAssetState" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/TaskTestList/Filter/BackLog")]
                        internal static IFilterResolver BackLog(IFilterMeta filterMeta)
                        {
                            // BackLog is the last key in the file. The string spells it with a
                            // capital L, the same as the method name, and it follows the
                            // default-less pending-resolver pattern.
                            var config = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/TaskTestList/Filter/BackLog" };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }
            }
        }
    }
}
