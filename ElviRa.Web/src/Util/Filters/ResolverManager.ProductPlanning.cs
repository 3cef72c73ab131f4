/*
 * Maps slash-separated resolver names to factory methods for planning-screen filter settings. Each
 * static method takes an IFilterMeta and builds a ProfileValueResolver.Configuration whose Name
 * repeats the method's ResolverName string. Most methods wrap that configuration in a
 * PendingProfileValueResolver and return whatever Inject makes of it. The nested static classes
 * below ResolverManager follow the segments of those names, so the path of classes to a method
 * matches the string it carries. The methods share no state and can be called in any order, and
 * each call constructs new configuration and resolver objects before Inject sees them.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class Planning
        {
            internal static partial class IterationCommon
            {
                internal static partial class StandupDashboard
                {
                    internal static partial class TaskBoard
                    {
                        internal static partial class Filter
                        {
                            /// <summary>
                            /// The attribute string and the configuration Name below are the same
                            /// literal. Edit them together, or the two names in this factory will
                            /// no longer agree.
                            /// </summary>
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic")]
                            internal static IFilterResolver Epic(IFilterMeta filterMeta)
                            {
                                // filterMeta is handed straight to the PendingProfileValueResolver
                                // constructor without being read or checked here, so a null
                                // argument reaches that constructor unchanged.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Epic"}));
                            }

                            /// <summary>
                            /// This factory has the same shape as Epic above, with the initializer
                            /// spread over several lines. The layout changes nothing about what is
                            /// built.
                            /// </summary>
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/EffectiveAssetState")]
                            internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                            {

                                // No DefaultValue is assigned, so the configuration keeps whatever
                                // value that property has when ProfileValueResolver.Configuration
                                // is created without it.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta,
                                        new ProfileValueResolver.Configuration
                                        {
                                            Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/EffectiveAssetState"
                                        })
                                    );
                            }

                        }
                        /// <summary>
                        /// Holds the factories whose names carry the More segment. The class is not
                        /// partial, unlike the Filter class beside it, so the language requires all
                        /// of its members to be declared here.
                        /// </summary>
                        internal static class More
                        {
                            /// <summary>
                            /// The full name puts TaskBoard before More/Priority. TestBoard further
                            /// down has a method with the same name, and only the TaskBoard or
                            /// TestBoard segment of the string tells the two apart.
                            /// </summary>
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/More/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta)
                            {
                                // A fresh configuration and resolver are built on every call, and
                                // nothing is cached between calls. Two calls with the same
                                // filterMeta therefore produce two separate resolver objects
                                // before Inject.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/More/Priority"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/More/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta)
                            {
                                // Status differs from Priority only in the last name segment. Both
                                // leave DefaultValue unassigned.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/More/Status"}));
                            }
                        }
                        /// <summary>
                        /// The collapsed columns and the collapsed rows are kept under two separate
                        /// names, so each one gets its own factory and resolver.
                        /// </summary>
                        internal static class Resize
                        {
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Resize/CollapsedColumns")]
                            internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta)
                            {
                                // CollapsedColumns and CollapsedRows are identical apart from the
                                // final segment of the name, which is repeated in both the
                                // attribute and the configuration.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Resize/CollapsedColumns"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Resize/CollapsedRows")]
                            internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta)
                            {
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Resize/CollapsedRows"}));
                            }
                        }
                    }
                    /// <summary>
                    /// Repeats the Filter, More and Resize groups of TaskBoard, with TestBoard in
                    /// place of TaskBoard in every name. Its Filter group holds seven factories,
                    /// and two of them, Epic and EffectiveAssetState, end in the same segments as
                    /// TaskBoard's Filter factories above.
                    /// </summary>
                    internal static class TestBoard
                    {
                        /// <summary>
                        /// This Filter class is not partial, unlike TaskBoard.Filter, so every
                        /// TestBoard filter factory has to be declared in this one class body.
                        /// </summary>
                        internal static class Filter
                        {
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/AssetType")]
                            internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                            {
                                // The factory name and the string both use AssetType. The same
                                // final segment appears again under WorkitemTreeList and
                                // DependencyBoard, with different leading segments.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/AssetType"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/HighlightOwner")]
                            internal static IFilterResolver HighlightOwner(IFilterMeta filterMeta)
                            {
                                // HighlightOwner and ShowOwner below are two distinct names, each
                                // with its own resolver, and neither sets a DefaultValue.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/HighlightOwner"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner")]
                            internal static IFilterResolver ShowOwner(IFilterMeta filterMeta)
                            {
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/ShowOwner"}));
                            }

                            /// <summary>
                            /// Among the TestBoard factories, this is the only one that sets
                            /// DefaultValue. The value is written as the string literal "false"
                            /// rather than as a bool.
                            /// </summary>
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/IncludeClosed")]
                            internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
                            {
                                // Name and DefaultValue are set in one object initializer, so both
                                // are assigned before PendingProfileValueResolver receives the
                                // configuration.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, 
                                        new ProfileValueResolver.Configuration {
                                            Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/IncludeClosed",
                                            DefaultValue = "false"
                                        }
                                    )
                                );
                            }

                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta)
                            {
                                // Theme takes only a Name, like most of its neighbours.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Theme"}));
                            }

                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic")]
                            internal static IFilterResolver Epic(IFilterMeta filterMeta)
                            {
                                // This builds the same kind of resolver as TaskBoard's Epic. Only
                                // the TestBoard segment in the Name separates the two.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/Epic"}));
                            }

                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Filter/EffectiveAssetState")]
                            internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                            {

                                // The multi-line form here matches TaskBoard's EffectiveAssetState
                                // exactly, apart from the board segment in the string.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta,
                                        new ProfileValueResolver.Configuration
                                        {
                                            Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Filter/EffectiveAssetState"
                                        })
                                    );
                            }
                        }
                        /// <summary>
                        /// This mirrors TaskBoard.More. Priority and Status keep the same final
                        /// segments, so only the board segment distinguishes the names.
                        /// </summary>
                        internal static class More
                        {
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/More/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta)
                            {
                                // No DefaultValue is set for Priority on either board.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/More/Priority"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/More/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta)
                            {
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/More/Status"}));
                            }
                        }
                        /// <summary>
                        /// Mirrors TaskBoard.Resize. Both collapse names carry the TestBoard
                        /// segment.
                        /// </summary>
                        internal static class Resize
                        {
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Resize/CollapsedColumns")]
                            internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta)
                            {
                                // Columns and rows again get separate resolvers, built fresh on
                                // each call.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Resize/CollapsedColumns"}));
                            }
                            [ResolverName("Planning/IterationCommon/StandupDashboard/TestBoard/Resize/CollapsedRows")]
                            internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta)
                            {
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {Name = "Planning/IterationCommon/StandupDashboard/TestBoard/Resize/CollapsedRows"}));
                            }
                        }
                    }
                }
            }
            internal static partial class ProductPlanning
            {
                /// <summary>
                /// Both factories in this group set DefaultValue to "false". Their names sit
                /// directly under StrategicThemes, with no Filter segment, unlike the
                /// ProductPlanning groups that follow.
                /// </summary>
                internal static class StrategicThemes
		        {
                    [ResolverName("Planning/ProductPlanning/StrategicThemes/ShowClosed")]
                    internal static IFilterResolver ShowClosed(IFilterMeta filterMeta)
                    {
                        // ShowClosed pairs a Name with the "false" default in one initializer, in
                        // the same way as IncludeClosed on the TestBoard.
                        return Inject(
                            new PendingProfileValueResolver(filterMeta, 
                                new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/ProductPlanning/StrategicThemes/ShowClosed",
                                    DefaultValue = "false"
                                })
                            );
                    }

                    [ResolverName("Planning/ProductPlanning/StrategicThemes/Inactive")]
                    internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                    {
                        // Inactive follows the same pattern as ShowClosed. Only the last segment
                        // of the name differs.
                        return Inject(
                            new PendingProfileValueResolver(filterMeta, 
                                new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/ProductPlanning/StrategicThemes/Inactive",
                                    DefaultValue = "false"
                                })
                            );
                    }
                }
                /// <summary>
                /// Groups two factories under a Filter segment. Both set DefaultValue to "false".
                /// </summary>
                internal static class GoalAssignmentGoalList
		        {
                    internal static class Filter
                    {
                        [ResolverName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            // Inactive here ends in the same segment as several other factories,
                            // but its full name begins
                            // Planning/ProductPlanning/GoalAssignmentGoalList. That prefix keeps
                            // it distinct from those factories.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalAssignmentGoalList/Filter/Inactive",
                                        DefaultValue = "false"
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/GoalAssignmentGoalList/Filter/ShowAll")]
                        internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
                        {
                            // ShowAll defaults to "false" here, while GoalList.Filter.ShowAll
                            // further down defaults to "true". The same final segment carries
                            // different defaults because the two full names differ.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalAssignmentGoalList/Filter/ShowAll",
                                        DefaultValue = "false"
                                    })
                                );
                        }
                    }
                }
                /// <summary>
                /// GoalList has four filter factories. Two of them set a default and two do not.
                /// </summary>
                internal static class GoalList
                {
                    internal static class Filter 
                    {
                        [ResolverName("Planning/ProductPlanning/GoalList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            // Inactive defaults to "false", as it does in every group in this
                            // class tree that has an Inactive factory.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalList/Filter/Inactive",
                                        DefaultValue = "false"
                                    })
                                );
                        }
                        /// <summary>
                        /// The trailing comma after Name is legal in a C# object initializer and
                        /// does not assign anything else. DefaultValue stays unassigned for
                        /// Priority.
                        /// </summary>
                        [ResolverName("Planning/ProductPlanning/GoalList/Filter/Priority")]
                        internal static IFilterResolver Priority(IFilterMeta filterMeta)
                        {
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalList/Filter/Priority",
                                    })
                                );
                        }
                        [ResolverName("Planning/ProductPlanning/GoalList/Filter/Category")]
                        internal static IFilterResolver Category(IFilterMeta filterMeta)
                        {
                            // Category sets only Name, with the same trailing-comma form as
                            // Priority.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalList/Filter/Category",
                                    })
                                );
                        }
                        /// <summary>
                        /// This is the only factory here whose DefaultValue is "true". For example,
                        /// GoalList/Filter/ShowAll is configured with "true", while
                        /// GoalAssignmentGoalList/Filter/ShowAll is configured with "false".
                        /// </summary>
                        [ResolverName("Planning/ProductPlanning/GoalList/Filter/ShowAll")]
                        internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
                        {
                            // Name and the "true" default are assigned together before the pending
                            // wrapper is created.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta, 
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/GoalList/Filter/ShowAll",
                                        DefaultValue = "true"
                                    })
                                );
                        }
                    }
                }

                /// <summary>
                /// RegressionTestList has five filter factories. Only Inactive sets a DefaultValue,
                /// and the other four carry just their Name.
                /// </summary>
                internal static class RegressionTestList
                {
                    internal static class Filter
                    {
                        [ResolverName("Planning/ProductPlanning/RegressionTestList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            // The Team factory passes filterMeta and a Name-only configuration to
                            // PendingProfileValueResolver.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/RegressionTestList/Filter/Team",
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/RegressionTestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            // Owner has the same shape as Team. The same final segment appears
                            // under DependencyBoard.BackLog with a different prefix.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/RegressionTestList/Filter/Owner",
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/RegressionTestList/Filter/Category")]
                        internal static IFilterResolver Category(IFilterMeta filterMeta)
                        {
                            // Category is configured like GoalList's Category factory, under its
                            // own RegressionTestList prefix.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/RegressionTestList/Filter/Category",
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/RegressionTestList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            // Status takes only a Name. The two StandupDashboard Status factories
                            // sit under More rather than Filter, so the three full names all
                            // differ.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/RegressionTestList/Filter/Status",
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/RegressionTestList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            // Inactive defaults to "false", consistent with the other Inactive
                            // factories.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/RegressionTestList/Filter/Inactive",
                                        DefaultValue = "false"
                                    })
                                );
                        }
                    }
                }

                /// <summary>
                /// WorkitemTreeList has four filter factories. Three of them use the pending
                /// wrapper, and Closed does not.
                /// </summary>
                internal static class WorkitemTreeList
                {
                    internal static class Filter
                    {
                        [ResolverName("Planning/ProductPlanning/WorkitemTreeList/Filter/AssetType")]
                        internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                        {
                            // AssetType sets only Name and goes through
                            // PendingProfileValueResolver with filterMeta.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/WorkitemTreeList/Filter/AssetType",
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/WorkitemTreeList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            // Inactive defaults to "false" here as well.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/WorkitemTreeList/Filter/Inactive",
                                        DefaultValue = "false"
                                    })
                                );
                        }

                        [ResolverName("Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            // Timebox sets only Name, so its DefaultValue is whatever an
                            // unassigned Configuration holds.
                            return Inject(
                                new PendingProfileValueResolver(filterMeta,
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/WorkitemTreeList/Filter/Timebox",
                                    })
                                );
                        }

                        /// <summary>
                        /// Unlike the other factories in this class, Closed builds a
                        /// ProfileValueResolver directly from its configuration, without the
                        /// PendingProfileValueResolver wrapper. filterMeta is not passed into
                        /// anything.
                        /// </summary>
                        [ResolverName("Planning/ProductPlanning/WorkitemTreeList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            // The DefaultValue "false" and the Name are the only settings given.
                            // Inject receives the ProfileValueResolver itself, not a pending
                            // wrapper around it.
                            return Inject(
                                new ProfileValueResolver(
                                    new ProfileValueResolver.Configuration
                                    {
                                        Name = "Planning/ProductPlanning/WorkitemTreeList/Filter/Closed",
                                        DefaultValue = "false"
                                    })
                                );
                        }
                    }
                }
                internal static partial class DependencyBoard
                {
                    internal static partial class BackLog
                    {
                        internal static partial class Filter
                        {
                            /// <summary>
                            /// DependencyBoard, BackLog and Filter are all declared partial, so
                            /// more members of these classes may be declared elsewhere. The segment
                            /// BackLog is spelled the same way in the class name and in both
                            /// strings.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta)
                            {
                                // Owner passes filterMeta and a Name-only configuration to
                                // PendingProfileValueResolver, like the RegressionTestList Owner
                                // factory but under the DependencyBoard/BackLog prefix.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, 
                                        new ProfileValueResolver.Configuration
                                        {
                                            Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Owner"
                                        })
                                    );
                            }

                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/AssetType")]
                            internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                            {
                                // AssetType is the fourth factory with this final segment. Its
                                // full name is distinct from the others because of the
                                // DependencyBoard/BackLog/Filter prefix.
                                return Inject(
                                    new PendingProfileValueResolver(filterMeta, 
                                        new ProfileValueResolver.Configuration
                                        {
                                            Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/AssetType"
                                        })
                                    );
                            }
                        }
                    }
                }
            }
	    }
    }
}
