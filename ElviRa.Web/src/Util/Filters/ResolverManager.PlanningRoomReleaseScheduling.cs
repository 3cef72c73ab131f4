/*
 * Registers named filter resolvers for planning room screens. Each static factory takes an
 * IFilterMeta, builds a resolver whose lookup key is the string in its ResolverName attribute, and
 * returns it through Inject. Most factories wrap one stored value: either a config entry (section,
 * key and default) or a profile value (a Name and an optional DefaultValue). The rest combine
 * other resolvers. The Owner factories pass a panel-level owner and the shared SelectedParticipant
 * to a CascadeResolver. The lambda resolvers compute their value in a GetValue delegate that loads
 * sibling resolvers, and CalculatedScope also saves into Scope and OriginalScopeContext.
 */
using System;
using System.Web;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using static ElviRa.Web.Global;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class PlanningRoom {
            internal static partial class RequestBoard {
                internal static partial class Filter {
                    /// <summary>
                    /// Builds the owner filter from two sources. The panel's own owner comes first
                    /// and the planning room's SelectedParticipant second. Keep that order, because
                    /// the array is passed to CascadeResolver exactly as written.
                    /// </summary>
                    [ResolverName("PlanningRoom/RequestBoard/Filter/Owner")]
                    internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                        CascadeResolver.Configuration config = new CascadeResolver.Configuration(){
                            Name = "PlanningRoom/RequestBoard/Filter/Owner",
                            ResolverCreators =  new Func<IFilterMeta, IFilterResolver>[]{ 
                                PanelOwner,
                                ResolverManager.PlanningRoom.SelectedParticipant
                            }
                        };

                        return Inject(new CascadeResolver(filterMeta, config));
                    }

                    /// <summary>
                    /// Reads the panel-level owner from config section
                    /// "PlanningRoom/RequestBoard/Filter", key "Owner", with "-" as the default. It
                    /// is private and has no ResolverName, so it is reached only through the Owner
                    /// cascade above. The EpicBreakdownList and ReleaseSchedulingList classes each
                    /// declare their own PanelOwner with different storage.
                    /// </summary>
                    private static IFilterResolver PanelOwner(IFilterMeta filterMeta) {
                        return Inject(new PendingConfigValueResolver(filterMeta, 
                            "PlanningRoom/RequestBoard/Filter", "Owner", 
                            "-", true));
                    }

                    /// <summary>
                    /// The default is the string "false", not a bool, so callers get text and must
                    /// parse it themselves.
                    /// </summary>
                    [ResolverName("PlanningRoom/RequestBoard/Filter/ShowClosed")]
                    internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                        return Inject(new PendingConfigValueResolver(filterMeta, 
                            "PlanningRoom/RequestBoard/Filter", "ShowClosed", 
                            "false", true));
                    }
                }

                /// <summary>
                /// Both values live in the same config section, "PlanningRoom/RequestBoard/Resize",
                /// under separate keys. Each has "-" as its default and uses the same final flag as
                /// the Filter entries above.
                /// </summary>
                internal static class Resize
                {
                    [ResolverName("PlanningRoom/RequestBoard/Resize/CollapsedColumns")]
                    internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
                        return Inject(new PendingConfigValueResolver(filterMeta,
                            "PlanningRoom/RequestBoard/Resize", "CollapsedColumns",
                            "-", true));
                    }

                    [ResolverName("PlanningRoom/RequestBoard/Resize/CollapsedRows")]
                    internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
                        return Inject(new PendingConfigValueResolver(filterMeta,
                            "PlanningRoom/RequestBoard/Resize", "CollapsedRows",
                            "-", true));
                    }
                }
            }

            internal static class ReleaseSchedulingList {
                /// <summary>
                /// Computes the scope the release scheduling list should use. It compares the
                /// current default scope context with the one seen last time. Example: if the
                /// default is "A" and OriginalScopeContext holds "B", both OriginalScopeContext and
                /// Scope are saved as "A" and "A" is returned. On the next load the two match, so a
                /// scope the user later saved (say "C") is returned. If Scope holds "-", "A" is
                /// returned instead.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/CalculatedScope")]
                internal static IFilterResolver CalculatedScope(IFilterMeta filterMeta) {
                    return Inject(new LambdaResolver(new LambdaResolver.Configuration() {
                        Name = "PlanningRoom/ReleaseSchedulingList/DefaultScopeContext",
                        GetValue = () => {
                            // The default comes from the DefaultScopeContext lambda, which reads
                            // ContextManager.PrimaryScopeContext.Token. It is therefore read fresh
                            // each time this delegate runs.
                            string defaultScopeContext = DefaultScopeContext(filterMeta).LoadValue();
                            // OriginalScopeContext holds the default that was current at the
                            // previous mismatch. Comparing against it shows whether the primary
                            // scope context has changed since then.
                            string savedScopeContext = OriginalScopeContext(filterMeta).LoadValue();

                            if (defaultScopeContext != savedScopeContext) {
                                // Scope Context updated, won't match what is in profile cache...

                                // Update the saved scope context to the new value...
                                OriginalScopeContext(filterMeta).SaveValue(defaultScopeContext);

                                // Override the saved scope so the scrolling list page will re-load
                                // its sidebar with the defaultScopeContext...
                                Scope(filterMeta).SaveValue(defaultScopeContext);

                                // Both saves happen before returning. The next load therefore
                                // finds the two contexts equal and takes the path below, which
                                // returns whatever Scope holds by then.
                                return defaultScopeContext;
                            }

                            // Here "-" is the marker for "no scope chosen". Any other stored value
                            // is returned as it is.
                            string checkScope = Scope(filterMeta).LoadValue();
                            if (checkScope != "-")
                            {
                                return checkScope;
                            }

                            // Falls back to the current default when Scope holds the "-" marker.
                            return defaultScopeContext;
                        },
                        MimicChanged = true
                    }));
                }

                /// <summary>
                /// Has no DefaultValue, so what an unset Scope loads as depends on
                /// PendingProfileValueResolver. CalculatedScope both reads this value and
                /// overwrites it when the default context changes.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Scope"
                   }));
                }

                /// <summary>
                /// The attribute key and the configured Name are different strings. The key is used
                /// for lookup by name, while CalculatedScope reaches this resolver by calling the
                /// method directly.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseScheduingList/OriginalScopeContext")]
                internal static IFilterResolver OriginalScopeContext(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() {
                        Name = "PlanningRoom/ReleaseSchedulingList/PrimaryScopeContext",
                    }));
                }

                /// <summary>
                /// Computed on each load from ContextManager.PrimaryScopeContext.Token rather than
                /// read from a stored value.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/DefaultScopeContext")]
                internal static IFilterResolver DefaultScopeContext(IFilterMeta filterMeta) {
                    return Inject(new LambdaResolver(new LambdaResolver.Configuration() {
                        Name = "PlanningRoom/ReleaseSchedulingList/DefaultScopeContext",
                        GetValue = () => ContextManager.PrimaryScopeContext.Token,
                        MimicChanged = true
                    }));
                }

                /// <summary>
                /// Timebox, Team, Theme, Epic, Status, AssetType and EffectiveAssetState follow one
                /// pattern: a pending profile value under its own Name, with no DefaultValue. Each
                /// one is therefore a separate stored value.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/Timebox")]
                internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Timebox"
                    }));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/Team")]
                internal static IFilterResolver Team(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Team"
                    }));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Theme"
                    }));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/Epic")]
                internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Epic"
                    }));
                }

                /// <summary>
                /// Same cascade shape as the request board owner, but the first source here is
                /// profile-backed, not config-backed.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/Owner")]
                internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                    CascadeResolver.Configuration config = new CascadeResolver.Configuration(){
                        Name = "PlanningRoom/ReleaseSchedulingList/Owner",
                        ResolverCreators =  new Func<IFilterMeta, IFilterResolver>[]{ 
                            PanelOwner,
                            ResolverManager.PlanningRoom.SelectedParticipant
                        }
                    };

                    return Inject(new CascadeResolver(filterMeta, config));
                }

                /// <summary>
                /// Uses the same Name string as the Owner cascade, but this resolver has no
                /// ResolverName. The cascade is the only way in.
                /// </summary>
                private static IFilterResolver PanelOwner(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Owner"
                    }));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/Status")]
                internal static IFilterResolver Status(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Status"
                    }));
                }

                /// <summary>
                /// Defaults to "false". DefaultAssetTypes reads this value to choose its list.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/HideEpics")]
                internal static IFilterResolver HideEpics(IFilterMeta filterMeta) {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/HideEpics",
                        DefaultValue = "false"
                    }));
                }

                /// <summary>
                /// Like HideEpics, a profile value that defaults to the string "false".
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/Inactive")]
                internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                	return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/Inactive",
                        DefaultValue = "false"
                	}));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/AssetType")]
                internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/AssetType"
                    }));
                }

                /// <summary>
                /// Picks the default asset type list from the HideEpics setting. A value of "true"
                /// loads PrimaryWorkitemTypes. "false", the HideEpics default, loads
                /// PrimaryWorkitemAndEpic.
                /// </summary>
                [ResolverName("PlanningRoom/ReleaseSchedulingList/DefaultAssetTypes")]
                internal static IFilterResolver DefaultAssetTypes(IFilterMeta filterMeta)
                {
                    return Inject(new LambdaResolver(new LambdaResolver.Configuration() {
                        Name = "PlanningRoom/ReleaseSchedulingList/DefaultAssetTypes",
                        GetValue = () => {
                        	// Wraps the stored string in DB.Bit. Only a Bit whose
                        	// HasValueAndIsTrue is set selects the narrower list; every other case
                        	// selects the list that includes epics.
                        	var hideEpics = new DB.Bit(HideEpics(filterMeta).LoadValue());
                            return hideEpics.HasValueAndIsTrue ? 
                                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta).LoadValue() : 
                                ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemAndEpic(filterMeta).LoadValue();
                        }
                    }));
                }

                [ResolverName("PlanningRoom/ReleaseSchedulingList/EffectiveAssetState")]
                internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                {
                    return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
                        Name = "PlanningRoom/ReleaseSchedulingList/EffectiveAssetState"
                    }));
                }
            }

            /// <summary>
            /// These use ConfigValueResolver rather than the pending variant, with the final flag
            /// set to false where the pending config entries above pass true. The classes are not
            /// static but hold only static methods.
            /// </summary>
            internal class ReleaseScheduling {
                internal class GoalsByTeam {
                    [ResolverName("PlanningRoom/ReleaseScheduling/GoalsByTeam/Team")]
                    internal static IFilterResolver Team(IFilterMeta filterMeta) {
                        return Inject(new ConfigValueResolver(filterMeta, "PlanningRoom/ReleaseScheduling/GoalsByTeam", 
                            "Team", "-", false));
                    }

                    /// <summary>
                    /// ParentScope here and in GoalsByScope share a key name but sit in different
                    /// config sections, so the two values are independent.
                    /// </summary>
                    [ResolverName("PlanningRoom/ReleaseScheduling/GoalsByTeam/ParentScope")]
                    internal static IFilterResolver ParentScope(IFilterMeta filterMeta) {
                        return Inject(new ConfigValueResolver(filterMeta, "PlanningRoom/ReleaseScheduling/GoalsByTeam",
                            "ParentScope", "-", false));
                    }
                }

                internal class GoalsByScope
                {
                    [ResolverName("PlanningRoom/ReleaseScheduling/GoalsByScope/ParentScope")]
                    internal static IFilterResolver ParentScope(IFilterMeta filterMeta)
                    {
                        return Inject(new ConfigValueResolver(filterMeta, "PlanningRoom/ReleaseScheduling/GoalsByScope",
                            "ParentScope", "-", false));
                    }
                }
            }

            internal static partial class EpicBreakdownList {
                /// <summary>
                /// Uses a plain ProfileValueResolver with default "true". filterMeta is not passed
                /// to the resolver, which is built from its configuration alone.
                /// </summary>
                internal static class Default {
                    [ResolverName("PlanningRoom/EpicBreakdownList/Default/AssetState")]
                    internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                        var creator1 = new ProfileValueResolver.Configuration(){
                            Name = "PlanningRoom/EpicBreakdownList/Default/AssetState",
                            DefaultValue = "true"
                        };

                        return Inject(new ProfileValueResolver(creator1));
                    }
                }

                internal static partial class Filter {
                    /// <summary>
                    /// Defaults to the string "false", kept in its own profile entry separate from
                    /// the request board's config-backed ShowClosed.
                    /// </summary>
                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/ShowClosed")]
                    internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration{
                            Name = "PlanningRoom/EpicBreakdownList/Filter/ShowClosed",
                            DefaultValue = "false"
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    /// <summary>
                    /// This key, and those of TrackedOnly and EffectiveAssetState, omit the
                    /// "/Filter/" segment even though the methods are declared in Filter. Lookups
                    /// must use the keys exactly as written.
                    /// </summary>
                    [ResolverName("PlanningRoom/EpicBreakdownList/ShowBacklogItems")]
                    internal static IFilterResolver ShowBacklogItems(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration{
                            Name = "PlanningRoom/EpicBreakdownList/ShowBacklogItems",
                            DefaultValue = "false"
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/TrackedOnly")]
                    internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration { 
                            Name = "PlanningRoom/EpicBreakdownList/TrackedOnly", 
                            DefaultValue = "false" 
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/EffectiveAssetState")]
                    internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/EffectiveAssetState"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    /// <summary>
                    /// Same two-step cascade as the request board owner. Here the panel owner comes
                    /// from config section "PlanningRoom/EpicBreakdownList/Filter".
                    /// </summary>
                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Owner")]
                    internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                        CascadeResolver.Configuration config = new CascadeResolver.Configuration(){
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Owner",
                            ResolverCreators =  new Func<IFilterMeta, IFilterResolver>[]{ 
                                PanelOwner,
                                ResolverManager.PlanningRoom.SelectedParticipant
                            }
                        };

                        return Inject(new CascadeResolver(filterMeta, config));
                    }

                    private static IFilterResolver PanelOwner(IFilterMeta filterMeta) {
                        return Inject(new PendingConfigValueResolver(filterMeta, 
                            "PlanningRoom/EpicBreakdownList/Filter", "Owner",
                            "-", true));
                    }

                    /// <summary>
                    /// Builds a profile value whose default depends on the owner filter.
                    /// </summary>
                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Owner_Unassigned")]
                    internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
                        // Loads the Owner cascade while this resolver is being built. The
                        // resulting default is a fixed value stored in the configuration, so a
                        // later owner change does not alter a resolver already built.
                        var currentOwner = Owner(filterMeta).LoadCurrentValue();
                        
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Owner_Unassigned",
                            DefaultValue = ResolverManager.IsUnassignedValueExist(currentOwner, "0")
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    /// <summary>
                    /// Team, TargetTeam, BacklogTeam, Theme, Status and Epic are plain pending
                    /// profile values with no DefaultValue. Each uses its own Name, so the three
                    /// team filters are stored separately.
                    /// </summary>
                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Team")]
                    internal static IFilterResolver Team(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration{
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Team",
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/TargetTeam")]
                    internal static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/Filter/TargetTeam",
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/BacklogTeam")]
                    internal static IFilterResolver BacklogTeam(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/Filter/BacklogTeam",
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Theme",
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Status")]
                    internal static IFilterResolver Status(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration{
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Status", 
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, creator));
                    }

                    [ResolverName("PlanningRoom/EpicBreakdownList/Filter/Epic")]
                    internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                        var creator = new ProfileValueResolver.Configuration {
                            Name = "PlanningRoom/EpicBreakdownList/Filter/Epic",
                        };
                        
                        return Inject(new PendingProfileValueResolver(filterMeta, 
                            creator));
                    }
                }
            }
        }
    }
}
