/*
 * Builds named filter resolvers for planning screens. Each static method carries a ResolverName
 * attribute whose text equals the Name it puts into a ProfileValueResolver.Configuration, and
 * returns the resolver it builds through Inject. Most methods wrap the configuration in a
 * PendingProfileValueResolver together with the incoming filterMeta. The Default AssetState
 * methods and Setup ThemeList Inactive build a plain ProfileValueResolver instead. The _Unassigned
 * methods first build their base resolver and read its current value to compute their own default,
 * and the nested static classes only group the methods.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

using ProfileValueResolver=ElviRa.Web.Filters.Resolvers.ProfileValueResolver;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class Planning {
            internal static partial class IterationTracking {
                internal static partial class TaskTestList {
                    internal static partial class Filter {
                        /// <summary>
                        /// The attribute text and the Configuration Name below are the same string,
                        /// and every method in this file keeps the two identical, so a rename must
                        /// change both. Status sets no DefaultValue, so nothing here supplies a
                        /// starting value.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/IterationTracking/TaskTestList/Filter/Status" };
                            // PendingProfileValueResolver is handed filterMeta as well as the
                            // configuration. The plain ProfileValueResolver used by the Default
                            // and Setup methods takes only the configuration.
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Closed starts from the string "false". Every literal default in this
                        /// file is written as text ("true" or "false") rather than as a bool.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/IterationTracking/TaskTestList/Filter/Closed",
                                DefaultValue = "false"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// AssetType and EffectiveAssetState below have the same shape as Status: a
                        /// pending resolver with no default, differing only in Name.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/AssetType")]
                        internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/IterationTracking/TaskTestList/Filter/AssetType" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/IterationTracking/TaskTestList/Filter/EffectiveAssetState" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                    }

                    /// <summary>
                    /// SubQuery nests its own Filter, so its AssetType has a longer Name than the
                    /// TaskTestList Filter AssetType. The two methods share a C# name but build
                    /// resolvers under different Names.
                    /// </summary>
                    internal static class SubQuery {
                        internal static class Filter {
                            [ResolverName("Planning/IterationTracking/TaskTestList/SubQuery/Filter/AssetType")]
                            internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                                // The initializer spans several lines but sets only Name, so this
                                // resolver has no default, just like the one-line initializers
                                // around it.
                                var configuration = new ProfileValueResolver.Configuration {
                                    Name = "Planning/IterationTracking/TaskTestList/SubQuery/Filter/AssetType"
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Setup is declared without partial, so this declaration is its only part and every
            /// member of Setup must live here.
            /// </summary>
            internal static class Setup {
                internal static class ThemeList {
                    internal static class Filter {
                        /// <summary>
                        /// Inactive starts from "false" but, unlike the Filter methods, uses the
                        /// plain resolver.
                        /// </summary>
                        [ResolverName("Planning/Setup/ThemeList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/Setup/ThemeList/Filter/Inactive",
                                DefaultValue = "false"
                            };
                            // filterMeta is accepted but not passed on, because the plain
                            // ProfileValueResolver is built from the configuration alone. Every
                            // factory here keeps the same IFilterMeta parameter.
                            return Inject(new ProfileValueResolver(configuration));
                        }
                    }
                }
            }
            internal static partial class WorkitemPlanning {
                /// <summary>
                /// EpicBoard groups three sets of names: Default for the one starting asset-state
                /// flag, Filter for the board's filters and Resize for collapsed-layout state.
                /// </summary>
                internal static class EpicBoard {
                    internal static class Default {
                        /// <summary>
                        /// The only default in EpicBoard that is "true". Like the Setup method, it
                        /// ignores filterMeta and builds a plain resolver.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Default/AssetState",
                                DefaultValue = "true"
                            };
                            return Inject(new ProfileValueResolver(configuration));
                        }
                    }

                    internal static class Filter {
                        /// <summary>
                        /// Epic is also called by EpicUnassigned, which reads its current value.
                        /// Changing Epic's Name or resolver type therefore changes what that
                        /// default is computed from.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Epic" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Order matters here: the Epic resolver is built and its current value
                        /// loaded before this configuration exists, because that value feeds
                        /// DefaultValue. The default is computed once, when this factory runs. A
                        /// later change to Epic does not alter it unless the factory is called
                        /// again.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Epic_Unassigned")]
                        internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
                            // Epic(filterMeta) builds and injects a separate resolver only to read
                            // its value, and the same filterMeta goes to both resolvers.
                            string currentValue = Epic(filterMeta).LoadCurrentValue();
                            // IsUnassignedValueExist receives the Epic value and Oid.Null.Token.
                            // The Owner and StrategicTheme variants pass "0" instead, so the
                            // marker checked for depends on the field.
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Epic_Unassigned",
                                DefaultValue = IsUnassignedValueExist(currentValue, Oid.Null.Token)
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                        
                        /// <summary>
                        /// EpicRoot is the base value read by EpicRootUnassigned, in the same way
                        /// that Epic feeds EpicUnassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot")]
                        internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// This follows the same steps as EpicUnassigned: EpicRoot's current value
                        /// is loaded first, then checked against Oid.Null.Token to produce this
                        /// resolver's default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot_Unassigned")]
                        internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
                            string currentValue = EpicRoot(filterMeta).LoadCurrentValue();
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/EpicRoot_Unassigned",
                                DefaultValue = IsUnassignedValueExist(currentValue, Oid.Null.Token)
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                        
                       
                        /// <summary>
                        /// Category, Owner, Team, TargetTeam and ThresholdExceeded are declared
                        /// public, but every enclosing class is internal. They are therefore
                        /// reachable only within the assembly, the same as the internal methods.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Category")]
                        public static IFilterResolver Category(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Category" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Owner is the base value read by OwnerUnassigned, so its Name and
                        /// resolver type also shape that default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Owner")]
                        public static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Owner" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Owner's current value is loaded first and checked for "0" rather than
                        /// Oid.Null.Token. Whatever IsUnassignedValueExist returns for that pair
                        /// becomes the starting value of Owner_Unassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Owner_Unassigned")]
                        internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
                            string currentValue = Owner(filterMeta).LoadCurrentValue();
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Owner_Unassigned", 
                                DefaultValue = IsUnassignedValueExist(currentValue, "0")
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Team and TargetTeam are separate resolvers with separate Names. Neither
                        /// sets a default, and neither feeds an _Unassigned method.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/Team")]
                        public static IFilterResolver Team(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/Team" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/TargetTeam")]
                        public static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/TargetTeam" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// This resolver has the same C# name as TaskTestList Filter
                        /// EffectiveAssetState, but its Name includes the EpicBoard path, so the
                        /// two are distinct resolvers.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Filter/EffectiveAssetState" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                        /// <summary>
                        /// ThresholdExceeded starts from "false". TrackedOnly, ShowBlocked and
                        /// ShowClosed below repeat the same shape: a pending resolver with a
                        /// "false" default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded")]
                        public static IFilterResolver ThresholdExceeded(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/TrackedOnly")]
                        internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/TrackedOnly",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowBlocked")]
                        internal static IFilterResolver ShowBlocked(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/ShowBlocked",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// EpicBreakdownList Filter has a ShowClosed with the same method name and
                        /// default. Its Name is different, so the two resolvers do not share a key.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/ShowClosed",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                        
                        /// <summary>
                        /// StrategicTheme is the base value read by StrategicThemeUnassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme")]
                        internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// StrategicTheme's current value is loaded before the configuration is
                        /// built and checked for "0", the same marker Owner uses. The result is
                        /// this resolver's default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme_Unassigned")]
                        internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
                            string currentValue = StrategicTheme(filterMeta).LoadCurrentValue();
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBoard/Filter/StrategicTheme_Unassigned",
                                DefaultValue = IsUnassignedValueExist(currentValue, "0")
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                    }

                    /// <summary>
                    /// Resize holds the collapsed-layout state under its own path, separate from
                    /// Filter. Neither entry sets a default.
                    /// </summary>
                    internal static class Resize {
                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Resize/CollapsedColumns")]
                        internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
                            // CollapsedColumns and CollapsedRows differ only in the last segment
                            // of their Name.
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Resize/CollapsedColumns" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBoard/Resize/CollapsedRows")]
                        internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBoard/Resize/CollapsedRows" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                
                    }

                }

                internal static partial class EpicBreakdownList {

                    /// <summary>
                    /// This mirrors EpicBoard Default AssetState: a plain resolver with a "true"
                    /// default, built without filterMeta, but under the EpicBreakdownList path.
                    /// </summary>
                    internal static class Default {
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Default/AssetState", 
                                DefaultValue = "true"
                            };

                            return Inject(new ProfileValueResolver(configuration));
                        }
                    }
    
                    internal static partial class Filter {
                        /// <summary>
                        /// ShowClosed here includes the Filter segment in its Name, matching its
                        /// nesting.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/ShowClosed",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// This Name omits the Filter segment even though the method sits in
                        /// Filter, and so do TrackedOnly, EffectiveAssetState, TargetTeam and
                        /// BacklogTeam below. The Name string, not the class nesting, is what the
                        /// attribute and configuration carry, so it must keep matching between the
                        /// two exactly as written.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/ShowBacklogItems")]
                        internal static IFilterResolver ShowBacklogItems(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/ShowBacklogItems",
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// TrackedOnly starts from "false", the same as the EpicBoard TrackedOnly,
                        /// but under a separate Name.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/TrackedOnly")]
                        internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/TrackedOnly", 
                                DefaultValue = "false"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// The only EpicBreakdownList filter whose initializer spans several lines
                        /// without a default. It behaves like the one-line Team or Status methods.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/EffectiveAssetState"
                            };

                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Team keeps the Filter segment, while TargetTeam and BacklogTeam next to
                        /// it do not. The three Names differ in more than their last segment.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Team" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/TargetTeam")]
                        internal static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/TargetTeam" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// BacklogTeam has no counterpart in EpicBoard. It follows the plain
                        /// pattern of a pending resolver with no default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/BacklogTeam")]
                        internal static IFilterResolver BacklogTeam(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/BacklogTeam" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Theme and Status below repeat the pending, no-default pattern under the
                        /// EpicBreakdownList Filter path.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Status" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }

                        /// <summary>
                        /// Epic has the same C# name as the EpicBoard Filter Epic, but its Name
                        /// uses the EpicBreakdownList path, so it is a distinct resolver. Nothing
                        /// in this class reads its current value.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                            var configuration = new ProfileValueResolver.Configuration { Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic" };
                            return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                        }
                    }
                }
            }
        }
    }
}
