/*
 * Registers named filter resolvers for the dependency board and the release planning screens. Each
 * static method carries a ResolverName path, builds a new resolver for one filter setting and
 * passes it to Inject. Most settings are profile values named by the same path string, and a few
 * have a text default. The "_Unassigned" variants first read their base filter's current value and
 * build their default from it through IsUnassignedValueExist. The release scheduling list works
 * out its effective scope lazily from the primary scope context, a remembered copy of that context
 * and the user's saved scope, and writes the copy and the scope back when the context moves.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class Planning {
            internal static partial class ProductPlanning {
                internal static partial class DependencyBoard {
                    internal static partial class BackLog {
                        internal static partial class Filter {
                            /// <summary>
                            /// The default is written as the text "false", not a bool, like every
                            /// other DefaultValue in this file.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/IncludeClosed")]
                            internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                                // The configuration Name repeats the ResolverName path, but the
                                // two are separate literals. Edit both together so that lookup by
                                // path and the stored setting keep matching.
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/IncludeClosed",
                                    DefaultValue = "false"
                                }));
                            }

                            /// <summary>
                            /// No DefaultValue is set, so the default is whatever
                            /// ProfileValueResolver.Configuration starts with.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Theme"
                                }));
                            }

                            /// <summary>
                            /// This backlog Epic filter is a different setting from
                            /// Epic/Filter/Epic further down, because the full path differs even
                            /// though the method names match.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic")]
                            internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Epic"
                                }));
                            }

                            /// <summary>
                            /// The backlog Priority has the same shape as Epic/More/Priority but
                            /// lives under a different path, so the two values are independent.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Priority"
                                }));
                            }

                            /// <summary>
                            /// This is the same suffix as the Epic-side EffectiveAssetState, but it
                            /// is stored under the BackLog path.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
                            internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/EffectiveAssetState"
                                }));
                            }

                            /// <summary>
                            /// The last backlog filter. Like the others here except IncludeClosed,
                            /// it has no explicit default.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/BackLog/Filter/Status"
                                }));
                            }
                        }
                    }

                    /// <summary>
                    /// Declared non-partial, so every Epic resolver is in this one class body.
                    /// </summary>
                    internal static class Epic {
                        internal static class Default {
                            /// <summary>
                            /// Lookups use the path ending in DefaultAssetState, not the method
                            /// name AssetState.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Default/DefaultAssetState")]
                            internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                                // This uses the plain ProfileValueResolver, which takes no
                                // filterMeta, so the parameter goes unused here. The default is
                                // the text "true".
                                return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Default/DefaultAssetState",
                                    DefaultValue = "true"
                                }));
                            }
                        }

                        /// <summary>
                        /// Several Epic filters come in pairs: a base filter and an "_Unassigned"
                        /// companion whose default depends on the base filter's value.
                        /// </summary>
                        internal static class Filter {
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme")]
                            internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme"
                                }));
                            }

                            /// <summary>
                            /// The companion's default is computed once, when this factory runs. A
                            /// later change to StrategicTheme does not touch the DefaultValue of a
                            /// resolver that has already been built.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
                            internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
                                // A new StrategicTheme resolver is created and read right away.
                                // This must happen before the configuration is built, because its
                                // value feeds DefaultValue through IsUnassignedValueExist with the
                                // marker "0".
                                string value = StrategicTheme(filterMeta).LoadCurrentValue();
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned",
                                    DefaultValue = IsUnassignedValueExist(value, "0")
                                }));
                            }

                            /// <summary>
                            /// This is the base filter for EpicUnassigned, which reads its current
                            /// value.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic")]
                            internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic"
                                }));
                            }

                            /// <summary>
                            /// The companion of Epic. Unlike the theme and owner pairs, it passes
                            /// Oid.Null.Token as the marker instead of "0".
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic_Unassigned")]
                            internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
                                // The value is read eagerly from a new Epic resolver, so the
                                // default reflects the Epic filter's value at the time of this
                                // call.
                                string value = Epic(filterMeta).LoadCurrentValue();
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Epic_Unassigned",
                                    DefaultValue = IsUnassignedValueExist(value, Oid.Null.Token)
                                }));
                            }

                            /// <summary>
                            /// This is the base filter for EpicRootUnassigned.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot")]
                            internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot"
                                }));
                            }

                            /// <summary>
                            /// Same pattern as EpicUnassigned. The marker is Oid.Null.Token, and
                            /// the base value comes from EpicRoot.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
                            internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
                                // EpicRoot is read before the configuration is built, because the
                                // configuration needs the derived default.
                                string value = EpicRoot(filterMeta).LoadCurrentValue();
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/EpicRoot_Unassigned",
                                    DefaultValue = IsUnassignedValueExist(value, Oid.Null.Token)
                                }));
                            }

                            /// <summary>
                            /// Category has no "_Unassigned" companion, so nothing else in this
                            /// file reads it.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Category")]
                            internal static IFilterResolver Category(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Category"
                                }));
                            }

                            /// <summary>
                            /// This is the base filter for OwnerUnassigned.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner")]
                            internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner"
                                }));
                            }

                            /// <summary>
                            /// The owner pair uses the marker "0", like StrategicTheme and Theme.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner_Unassigned")]
                            internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
                                // The current Owner value is loaded from a new resolver at factory
                                // time.
                                string value = Owner(filterMeta).LoadCurrentValue();
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Owner_Unassigned",
                                    DefaultValue = IsUnassignedValueExist(value, "0")
                                }));
                            }

                            /// <summary>
                            /// A plain profile filter with no default.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Status")]
                            internal static IFilterResolver Status(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Status"
                                }));
                            }

                            /// <summary>
                            /// TargetTeam and Team below are separate settings with separate paths.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/TargetTeam")]
                            internal static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/TargetTeam"
                                }));
                            }

                            /// <summary>
                            /// A plain profile filter with no default. It is distinct from
                            /// TargetTeam.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Team")]
                            internal static IFilterResolver Team(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Team"
                                }));
                            }

                            /// <summary>
                            /// The Epic-side asset state filter, independent of the BackLog one
                            /// because the paths differ.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/EffectiveAssetState")]
                            internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/EffectiveAssetState"
                                }));
                            }

                            /// <summary>
                            /// This is the base filter for ThemeUnassigned. Epic/Filter holds both
                            /// Theme and StrategicTheme, each with its own companion.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme"
                                }));
                            }

                            /// <summary>
                            /// The companion default comes from the Theme value checked against the
                            /// marker "0".
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme_Unassigned")]
                            internal static IFilterResolver ThemeUnassigned(IFilterMeta filterMeta) {
                                // Theme is read eagerly, before the configuration that uses the
                                // result is built.
                                string value = Theme(filterMeta).LoadCurrentValue();
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/Theme_Unassigned",
                                    DefaultValue = IsUnassignedValueExist(value, "0")
                                }));
                            }

                            /// <summary>
                            /// The default is the text "false", as with the backlog IncludeClosed,
                            /// but it is stored under the Epic path.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/Filter/IncludeClosed")]
                            internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/Filter/IncludeClosed",
                                    DefaultValue = "false"
                                }));
                            }
                        }

                        /// <summary>
                        /// More holds settings outside the main Epic filter group. It currently has
                        /// one entry.
                        /// </summary>
                        internal static class More {
                            /// <summary>
                            /// This path ends in More/Priority, so it does not collide with the
                            /// backlog Priority.
                            /// </summary>
                            [ResolverName("Planning/ProductPlanning/DependencyBoard/Epic/More/Priority")]
                            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
                                return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                    Name = "Planning/ProductPlanning/DependencyBoard/Epic/More/Priority"
                                }));
                            }
                        }
                    }
                }
            }

            internal static partial class ReleasePlanning {
                /// <summary>
                /// Declared as a non-static class, unlike the static containers above. Its members
                /// are still static, so they are reached the same way.
                /// </summary>
                internal class ReleaseScheduling {
                    /// <summary>
                    /// All four resolvers here use ProfileValueResolver without filterMeta and
                    /// without a default.
                    /// </summary>
                    internal class OrphanedWorkitems {
                        /// <summary>
                        /// The filterMeta parameter is accepted to match the other factories but is
                        /// not passed on.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentScope")]
                        internal static IFilterResolver ParentScope(IFilterMeta filterMeta) {
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentScope"
                            }));
                        }

                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentTeam")]
                        internal static IFilterResolver ParentTeam(IFilterMeta filterMeta) {
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/ParentTeam"
                            }));
                        }

                        /// <summary>
                        /// As with its siblings, the setting is named only by its path.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/RootEpic")]
                        internal static IFilterResolver RootEpic(IFilterMeta filterMeta) {
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/RootEpic"
                            }));
                        }

                        /// <summary>
                        /// The last orphaned-workitems setting, following the same pattern.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/TransferredSubs")]
                        internal static IFilterResolver TransferredSubs(IFilterMeta filterMeta) {
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseScheduling/OrphanedWorkitems/TransferredSubs"
                            }));
                        }
                    }

                    /// <summary>
                    /// These resolvers read values through ConfigValueResolver instead of the
                    /// profile.
                    /// </summary>
                    internal class GoalsByTeam {
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta) {
                            // The section path and key are passed separately. Joined with "/",
                            // they give the ResolverName path, so keep the section, key and
                            // attribute string consistent. The "-" and false arguments are handed
                            // straight to ConfigValueResolver.
                            return Inject(new ConfigValueResolver(filterMeta, "Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam", "Team", "-", false));
                        }

                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam/ParentScope")]
                        internal static IFilterResolver ParentScope(IFilterMeta filterMeta) {
                            // Same section as Team, but a different key. GoalsByScope has a
                            // ParentScope of its own under another section.
                            return Inject(new ConfigValueResolver(filterMeta, "Planning/ReleasePlanning/ReleaseScheduling/GoalsByTeam", "ParentScope", "-", false));
                        }
                    }

                    internal class GoalsByScope {
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduling/GoalsByScope/ParentScope")]
                        internal static IFilterResolver ParentScope(IFilterMeta filterMeta) {
                            // The section is GoalsByScope, so this value is separate from
                            // GoalsByTeam's ParentScope.
                            return Inject(new ConfigValueResolver(filterMeta, "Planning/ReleasePlanning/ReleaseScheduling/GoalsByScope", "ParentScope", "-", false));
                        }
                    }
                }

                internal static partial class ReleaseSchedulingList {
                    internal static partial class Filter {
                        /// <summary>
                        /// The effective scope for the release scheduling list. It is computed on
                        /// demand from three other resolvers and may write two of them.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/CalculatedScope")]
                        internal static IFilterResolver CalculatedScope(IFilterMeta filterMeta) {
                            // The work is inside GetValue, so nothing is loaded or saved when this
                            // factory runs. It happens only when the lambda is invoked.
                            return Inject(new LambdaResolver(new LambdaResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultScopeContext",
                                GetValue = () => {
                                    // The current primary scope context token, read through
                                    // DefaultScopeContext.
                                    var defaultScopeLoadValue = DefaultScopeContext(filterMeta).LoadValue();
                                    // The context remembered from the previous evaluation.
                                    // OriginalScopeContext is used only here in this file.
                                    var originalScopeLoadValue = OriginalScopeContext(filterMeta).LoadValue();

                                    // A mismatch means the primary context has changed since the
                                    // last evaluation, or that none was remembered yet. For
                                    // example, if the remembered value is A and the current value
                                    // is C, this branch runs.
                                    if(defaultScopeLoadValue != originalScopeLoadValue) {
                                        // Remembering C first means the next evaluation finds C
                                        // equal to C and respects the user's choice from then on.
                                        OriginalScopeContext(filterMeta).SaveValue(defaultScopeLoadValue);
                                        // The user's saved scope is overwritten with the new
                                        // context. A choice made under the old context is
                                        // discarded whenever the context moves.
                                        Scope(filterMeta).SaveValue(defaultScopeLoadValue);

                                        // This branch returns the new context directly, without
                                        // consulting Scope again.
                                        return defaultScopeLoadValue;
                                    }

                                    // This is reached only when the context has not changed. For
                                    // example, the remembered value is A, the current value is A,
                                    // and the user earlier picked B.
                                    var scopeLoadValue = Scope(filterMeta).LoadValue();

                                    // A saved scope of "-" counts as no selection and falls back
                                    // to the context. In the example, B is returned, while a saved
                                    // "-" would return A.
                                    return scopeLoadValue != "-" ? scopeLoadValue : defaultScopeLoadValue;
                                },
                                MimicChanged = true
                            }));
                        }

                        /// <summary>
                        /// This is the user-chosen scope that CalculatedScope reads, and resets
                        /// when the context changes.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Scope")]
                        internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Scope"
                            }));
                        }

                        /// <summary>
                        /// This resolver is registered under this attribute path but stored under
                        /// the configuration name ending in PrimaryScopeContext. Both strings
                        /// matter to callers.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseScheduingList/Filter/OriginalScopeContext")]
                        internal static IFilterResolver OriginalScopeContext(IFilterMeta filterMeta) {
                            // Holds the last context token CalculatedScope saw. Its comparison
                            // depends on this value persisting between evaluations.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/PrimaryScopeContext"
                            }));
                        }

                        /// <summary>
                        /// This value is not stored. Each time GetValue runs, it reads
                        /// Global.ContextManager.PrimaryScopeContext.Token again.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultScopeContext")]
                        internal static IFilterResolver DefaultScopeContext(IFilterMeta filterMeta) {
                            // Because the token is read at call time, CalculatedScope sees any
                            // context change as soon as the lambda next runs.
                            return Inject(new LambdaResolver(new LambdaResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultScopeContext",
                                GetValue = () => Global.ContextManager.PrimaryScopeContext.Token,
                                MimicChanged = true
                            }));
                        }

                        /// <summary>
                        /// A plain profile filter for the scheduling list, with no default and no
                        /// link to the scope logic above.
                        /// </summary>
                        [ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                                Name = "Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Timebox"
                            }));
                        }
                    }
                }
            }
        }
    }
}
