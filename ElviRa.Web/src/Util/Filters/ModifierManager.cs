/*
 * Builds IFilterModifier objects for query filters through a tree of nested static classes, so a
 * caller reaches each one by a dotted path such as ModifierManager.Common.Member.Scopes.Include().
 * The factories come in three shapes. QueryFilterContext wraps a $-prefixed context name,
 * sometimes with a Configuration. QueryFilterModifier wraps a BaseModifier.Configuration whose
 * AttributeDefinitionToken names an attribute path and whose Action, Clear and CheckPolarity
 * fields tune it. CheckQueryFilter, CheckQueryFilterContext and their AssetState variants pair a
 * configuration or a context name with a value that ResolverManager computes from the IFilterMeta
 * argument. The class has no fields, so calls share no state, and every factory except Null
 * allocates a new object on each call; some tokens embed $-names such as $MyHomeClosedState that
 * are linked to the context factories using the same name only by that matching string.
 */
using System;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Util.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
    //WARNING: ALL methods should have a unique name in the overall class!
    //Do not create overloaded methods - in a flat syntax list, they would all be equal.
    internal static class ModifierManager {
        /// <summary>
        /// Returns the shared NullFilterModifier.Null value instead of constructing one, so every
        /// caller gets the same object; it is the only factory in the tree that does not allocate
        /// and the only one that applies no configuration or context name at all.
        /// </summary>
        internal static IFilterModifier Null() {
            return NullFilterModifier.Null;
        }

        /// <summary>
        /// Asset-state and asset-type checks for the epic list. ProjectList and RequestList define
        /// DefaultAssetState and AssetStateClosed with identical bodies, so a change to how one
        /// list resolves "$AssetState" has to be copied to the other two by hand.
        /// </summary>
        internal static class EpicList {
            /// <summary>
            /// Binds the context name "$AssetState" to what
            /// ResolverManager.Default.AssetState.Closed returns for filterMeta. The resolver
            /// method is invoked here, while the factory runs, because its result is passed
            /// straight into the CheckQueryFilterContext constructor.
            /// </summary>
            internal static IFilterModifier DefaultAssetState(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Closed(filterMeta));
            }

            /// <summary>
            /// Uses the same "$AssetState" context name as DefaultAssetState but feeds it from
            /// AssetState.Dead instead of AssetState.Closed. The two methods differ only in which
            /// resolver supplies the value, so they target one context slot with two alternative
            /// values.
            /// </summary>
            internal static IFilterModifier AssetStateClosed(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Dead(filterMeta));
            }

            /// <summary>
            /// The one EpicList check that targets "$AssetType" rather than "$AssetState". Its
            /// value comes from ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes
            /// evaluated for filterMeta at call time.
            /// </summary>
            internal static IFilterModifier ShowPrimaryWorkitem(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetType", ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta));
            }
            /// <summary>
            /// Holds a single context factory for owners. Unlike most context factories in this
            /// class, it passes an attribute token along with the context name.
            /// </summary>
            internal static class Owners{
                /// <summary>
                /// Pairs the context name "$Owners" with a configuration naming "Workitem.Owners",
                /// so the context object receives both a variable name and an attribute path.
                /// Action and Clear keep the Configuration defaults.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new QueryFilterContext("$Owners",
                                          new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                          {
                                              AttributeDefinitionToken = "Workitem.Owners"
                                          }
                        );
                }
            }
            /// <summary>
            /// Team counterpart of Owners: same construction, with its own name and token.
            /// </summary>
            internal static class Team{
                /// <summary>
                /// Pairs "$Team" with the token "Workitem.Team". Common.Context.Team also produces
                /// a "$Team" context but passes no configuration, so the two are not
                /// interchangeable even though the names match.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new QueryFilterContext("$Team",
                                          new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                          {
                                              AttributeDefinitionToken = "Workitem.Team"
                                          }
                        );
                }
            }
        }

        /// <summary>
        /// Holds the asset-state context factory that has its own dedicated class,
        /// QueryFilterContextAssetState.
        /// </summary>
        internal static class AssetStateModifier {
            /// <summary>
            /// Constructs QueryFilterContextAssetState with no arguments. Unlike QueryFilterContext
            /// calls elsewhere, no context name or token is passed here, so whatever name it uses
            /// is fixed inside that class.
            /// </summary>
            internal static IFilterModifier Include() {
                return new QueryFilterContextAssetState();
            }
        }

        /// <summary>
        /// Project-list copies of the EpicList asset-state factories. The bodies match EpicList
        /// line for line.
        /// </summary>
        internal static class ProjectList {
            /// <summary>
            /// Same as EpicList.DefaultAssetState: "$AssetState" bound to the AssetState.Closed
            /// resolver result for filterMeta.
            /// </summary>
            internal static IFilterModifier DefaultAssetState(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Closed(filterMeta));
            }

            /// <summary>
            /// Same as EpicList.AssetStateClosed: "$AssetState" bound to the AssetState.Dead
            /// resolver result for filterMeta.
            /// </summary>
            internal static IFilterModifier AssetStateClosed(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Dead(filterMeta));
            }
        }

        /// <summary>
        /// Context used when choosing a new parent during a move.
        /// </summary>
        internal static class MoveScope {
            /// <summary>
            /// Passes only the name "$NewParent", with no configuration, so the context object gets
            /// no attribute token to work with.
            /// </summary>
            internal static IFilterModifier DefaultNewParent() {
                return new QueryFilterContext("$NewParent");
            }
        }

        /// <summary>
        /// Request-list asset-state factories, plus an Owner context bound to the request's owner
        /// attribute.
        /// </summary>
        internal static class RequestList {
            /// <summary>
            /// Identical to the EpicList and ProjectList versions: "$AssetState" taken from
            /// AssetState.Closed.
            /// </summary>
            internal static IFilterModifier DefaultAssetState(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Closed(filterMeta));
            }

            /// <summary>
            /// Identical to the other AssetStateClosed methods: "$AssetState" taken from
            /// AssetState.Dead.
            /// </summary>
            internal static IFilterModifier AssetStateClosed(IFilterMeta filterMeta) {
                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$AssetState", ResolverManager.Default.AssetState.Dead(filterMeta));
            }
            /// <summary>
            /// Singular Owner here, against the plural Owners under EpicList; the context name and
            /// token both follow the singular form.
            /// </summary>
            internal static class Owner{
                /// <summary>
                /// Pairs "$Owner" with "Request.Owner". MyHome.Summary.Owner.OwnerFilter also
                /// yields a "$Owner" context, but without this token.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new QueryFilterContext("$Owner",
                                          new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                          {
                                              AttributeDefinitionToken = "Request.Owner"
                                          }
                        );
                }
            }
        }

        /// <summary>
        /// Date contexts for selecting the end build run. BuildRunContentsSelectStartBuildRun and
        /// Reports.BuildRunList build exactly the same two contexts.
        /// </summary>
        internal static class BuildRunContentsSelectEndBuildRun {
            internal static class SelectList {
                /// <summary>
                /// Name-only context "$StartDate"; Common.QueryContext.StartDate and the Reports
                /// classes produce an identical object.
                /// </summary>
                internal static IFilterModifier StartDate() {
                    return new QueryFilterContext("$StartDate");
                }

                /// <summary>
                /// Name-only context "$EndDate", the partner of StartDate above.
                /// </summary>
                internal static IFilterModifier EndDate() {
                    return new QueryFilterContext("$EndDate");
                }
            }
        }

        /// <summary>
        /// Mirror of BuildRunContentsSelectEndBuildRun for the start build run; every body is the
        /// same.
        /// </summary>
        internal static class BuildRunContentsSelectStartBuildRun {
            internal static class SelectList {
                /// <summary>
                /// Same "$StartDate" context as the end-build-run variant.
                /// </summary>
                internal static IFilterModifier StartDate() {
                    return new QueryFilterContext("$StartDate");
                }

                /// <summary>
                /// Same "$EndDate" context as the end-build-run variant.
                /// </summary>
                internal static IFilterModifier EndDate() {
                    return new QueryFilterContext("$EndDate");
                }
            }
        }

        /// <summary>
        /// Include and exclude modifiers over an epic's strategic themes.
        /// </summary>
        internal static class StrategicThemeMVR{
            /// <summary>
            /// Both methods below share the token "Epic.StrategicThemes" and differ only in Action.
            /// </summary>
            internal static class Epics {
                /// <summary>
                /// Leaves Action unset, so the modifier uses whatever default Configuration
                /// supplies; Exclude below is the same token with ActionType.Exclude.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier( new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Epic.StrategicThemes" 
                    });
                }

                /// <summary>
                /// Same token as Include, with Action set to Exclude. Clear and CheckPolarity keep
                /// their defaults.
                /// </summary>
                internal static IFilterModifier Exclude() {
                    return new QueryFilterModifier( new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.StrategicThemes",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Release-scoped modifier over epics.
        /// </summary>
        internal static class Release {
            internal static class Epics {
                /// <summary>
                /// Targets "Epic.PlannedRelease" with the default Action; there is no Exclude
                /// counterpart in this group.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Epic.PlannedRelease"
                    });
                }
            }
        }
        
        /// <summary>
        /// Milestone modifiers for date and scope.
        /// </summary>
        internal static class Milestone{
            internal static class Date{
                /// <summary>
                /// The one Include factory in this tree that sets ActionType.Include explicitly
                /// instead of leaving Action at the Configuration default.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Milestone.Date",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Include
                    });
                }
            }

            /// <summary>
            /// Scope attribute of a milestone.
            /// </summary>
            internal static class Scope{
                /// <summary>
                /// Targets "Milestone.Scope" with Action left at its default, unlike Date.Include
                /// above.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Milestone.Scope"
                    });
                }
            }
        }

        /// <summary>
        /// Contexts for the epic tree filters.
        /// </summary>
        internal static class NewEpicTreeFiltersModifiers{
            internal static class Epics {
                /// <summary>
                /// Name-only context "$Epic"; Common.Context.Epic yields the same name through
                /// QueryFilterContext.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new QueryFilterContext("$Epic");
                }
            }

            /// <summary>
            /// The only place that uses TagFilterContext.
            /// </summary>
            internal static class TaggedWith {
                /// <summary>
                /// Builds a TagFilterContext rather than a QueryFilterContext for "$TaggedWith".
                /// Common.BaseAsset.TaggedWith targets the "BaseAsset.TaggedWith" attribute through
                /// a QueryFilterModifier instead.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new TagFilterContext("$TaggedWith");
                }
            }
        }

        /// <summary>
        /// The largest group, keyed mostly by asset type (BaseAsset, Member, Epic, Defect and so
        /// on) and then by attribute. The nested class path usually mirrors the token, for example
        /// Common.Member.Scopes.Members.Include targets "Member.Scopes.Members".
        /// </summary>
        internal static class Common {
            /// <summary>
            /// Modifiers over attributes every asset carries, addressed through "BaseAsset."
            /// tokens.
            /// </summary>
            internal static class BaseAsset {
                /// <summary>
                /// Same configuration and resolver as AssetState.CheckClosed below. A
                /// CheckQueryFilter pairs the "BaseAsset.AssetState" token with the
                /// AssetState.Closed resolver result for filterMeta.
                /// </summary>
                internal static IFilterModifier IncludeClosed(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "BaseAsset.AssetState"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                }

                /// <summary>
                /// Asset-state variants on "BaseAsset.AssetState": a checked form, plain include
                /// and exclude, and two checked excludes that differ only in wrapper class.
                /// </summary>
                internal static class AssetState {
                    /// <summary>
                    /// Body identical to BaseAsset.IncludeClosed. Action is left at its default, so
                    /// only the token and the resolved Closed value distinguish it.
                    /// </summary>
                    internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "BaseAsset.AssetState"
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                    }

                    /// <summary>
                    /// Plain QueryFilterModifier on the asset-state attribute with no resolver
                    /// value and default Action.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.AssetState"
                        }); 
                    }

                    /// <summary>
                    /// Same token as Include with Action set to Exclude; no filterMeta is needed
                    /// because nothing is resolved.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }

                    /// <summary>
                    /// Combines Exclude with CheckPolarity = false and the AssetState.Closed
                    /// resolver value. It is the only BaseAsset asset-state factory that sets
                    /// CheckPolarity.
                    /// </summary>
                    internal static IFilterModifier ExcludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "BaseAsset.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude,
                            CheckPolarity = false
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                    }

                    /// <summary>
                    /// Same configuration and resolver value as ExcludeClosed; the only difference
                    /// is that the result is a CheckQueryFilterAssetState rather than a
                    /// CheckQueryFilter.
                    /// </summary>
                    internal static IFilterModifier ExcludeClosedAssetState(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "BaseAsset.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude,
                            CheckPolarity = false
                        };

                        return new CheckQueryFilterAssetState(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                    }
                }

                /// <summary>
                /// Include and exclude on "BaseAsset.AssetType".
                /// </summary>
                internal static class AssetType {
                    /// <summary>
                    /// Default Action on the asset-type token; Exclude below differs only by
                    /// ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "BaseAsset.AssetType"
                            }
                        ); }
                    /// <summary>
                    /// Same token as Include, with Action set to Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "BaseAsset.AssetType", Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                            }
                        ); }
                }

                /// <summary>
                /// Include, exclude and a clearing include on "BaseAsset.ID".
                /// </summary>
                internal static class ID {
                    /// <summary>
                    /// Default Action and Clear left unset; compare ID.Clear.Include, which sets
                    /// Clear on the same token.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.ID"
                        }); 
                    }

                    /// <summary>
                    /// Same token with Action set to Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.ID",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                    /// <summary>
                    /// Nested Clear classes throughout the tree hold variants that set
                    /// Configuration.Clear to true on a token that a sibling also targets without
                    /// it.
                    /// </summary>
                    internal static class Clear {
                        /// <summary>
                        /// Same "BaseAsset.ID" token as ID.Include with Clear = true; Action stays
                        /// at its default.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                Clear = true,
                                AttributeDefinitionToken = "BaseAsset.ID"
                            });
                        }
                    }
                }

                /// <summary>
                /// Single modifier on the deletable flag.
                /// </summary>
                internal static class IsDeletable {
                    /// <summary>
                    /// Targets "BaseAsset.IsDeletable" with default Action;
                    /// MessageReceipt.IsDeletable targets the receipt's own flag instead.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.IsDeletable"
                        }); 
                    }
                }

                /// <summary>
                /// Single modifier on the read-only flag.
                /// </summary>
                internal static class IsReadOnly {
                    /// <summary>
                    /// Targets "BaseAsset.IsReadOnly" with default Action and no Clear.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.IsReadOnly"
                        }); 
                    }
                }

                /// <summary>
                /// Single modifier on the asset key.
                /// </summary>
                internal static class Key {
                    /// <summary>
                    /// Targets "BaseAsset.Key"; Environment.Key and Label.Key target the same
                    /// attribute name on other asset types.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.Key"
                        }); 
                    }
                }

                /// <summary>
                /// Attribute form of the tag filter; NewEpicTreeFiltersModifiers.TaggedWith is the
                /// context form.
                /// </summary>
                internal static class TaggedWith {
                    /// <summary>
                    /// Targets "BaseAsset.TaggedWith" with default Action through a plain
                    /// QueryFilterModifier.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BaseAsset.TaggedWith"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Name-only QueryFilterContext factories. Apart from EpicRoot, none passes a
            /// configuration, and each method name matches its context string except Iteration,
            /// which yields "$Timebox".
            /// </summary>
            internal static class Context {
                /// <summary>
                /// The method is named Iteration but the context name is "$Timebox". Tokens such as
                /// "Member.OwnedWorkitems[Timebox=$Timebox;...]" refer to that string, not to the
                /// method name.
                /// </summary>
                internal static IFilterModifier Iteration() {
                    return new QueryFilterContext("$Timebox");
                }

                /// <summary>
                /// Context "$Release"; no token in this class refers to it by name.
                /// </summary>
                internal static IFilterModifier Release() {
                    return new QueryFilterContext("$Release");
                }

                /// <summary>
                /// Context "$Team", referenced by name from the OwnedWorkitems tokens under
                /// IterationPlanning, IterationTracking and TeamRoom.
                /// </summary>
                internal static IFilterModifier Team() {
                    return new QueryFilterContext("$Team");
                }

                /// <summary>
                /// Context "$TargetTeam".
                /// </summary>
                internal static IFilterModifier TargetTeam() {
                    return new QueryFilterContext("$TargetTeam");
                }

                /// <summary>
                /// Context "$TeamRoom".
                /// </summary>
                internal static IFilterModifier TeamRoom() {
                    return new QueryFilterContext("$TeamRoom");
                }

                /// <summary>
                /// Context "$PlanningRoom".
                /// </summary>
                internal static IFilterModifier PlanningRoom() {
                    return new QueryFilterContext("$PlanningRoom");
                }
                

                /// <summary>
                /// Context "$Theme", paired with ThemeCount below.
                /// </summary>
                internal static IFilterModifier Theme() {
                    return new QueryFilterContext("$Theme");
                }

                /// <summary>
                /// Context "$ThemeCount".
                /// </summary>
                internal static IFilterModifier ThemeCount() {
                    return new QueryFilterContext("$ThemeCount");
                }

                /// <summary>
                /// Plural "$AssetStates", the name the OwnedWorkitems tokens compare against with
                /// AssetState!=$AssetStates. It is distinct from the singular "$AssetState" that
                /// EpicList and the other lists bind.
                /// </summary>
                internal static IFilterModifier AssetStates() {
                    return new QueryFilterContext("$AssetStates");
                }

                /// <summary>
                /// Context "$EffectiveAssetState"; PrimaryWorkitem.EffectiveAssetState targets the
                /// attribute of the same name.
                /// </summary>
                internal static IFilterModifier EffectiveAssetState() {
                    return new QueryFilterContext("$EffectiveAssetState");
                }

                /// <summary>
                /// Context "$Scope". Epic.AncestorsInCurrentScope.NotExists and the OwnedWorkitems
                /// tokens embed $Scope, so they read whatever this context name carries.
                /// </summary>
                internal static IFilterModifier Scope() {
                    return new QueryFilterContext("$Scope");
                }

                /// <summary>
                /// Context "$Super".
                /// </summary>
                internal static IFilterModifier Super() {
                    return new QueryFilterContext("$Super");
                }

                /// <summary>
                /// Context "$PrimaryScope". Goal.TargetedBy.Remove uses the resolver
                /// ResolverManager.Default.Context.PrimaryScope rather than this context.
                /// </summary>
                internal static IFilterModifier PrimaryScope() {
                    return new QueryFilterContext("$PrimaryScope");
                }

                /// <summary>
                /// Context "$ScopeAssetState".
                /// </summary>
                internal static IFilterModifier ScopeAssetState() {
                    return new QueryFilterContext("$ScopeAssetState");
                }

                /// <summary>
                /// Context "$ContextOid".
                /// </summary>
                internal static IFilterModifier ContextOid() {
                    return new QueryFilterContext("$ContextOid");
                }

                /// <summary>
                /// Context "$MetaDate".
                /// </summary>
                internal static IFilterModifier MetaDate() {
                    return new QueryFilterContext("$MetaDate");
                }

                /// <summary>
                /// Context "$AssetType", the same name that EpicList.ShowPrimaryWorkitem binds
                /// through a CheckQueryFilterContext with a resolved value.
                /// </summary>
                internal static IFilterModifier AssetType() {
                    return new QueryFilterContext("$AssetType");
                }

                /// <summary>
                /// Context "$Goal".
                /// </summary>
                internal static IFilterModifier Goal() {
                    return new QueryFilterContext("$Goal");
                }

                /// <summary>
                /// Context "$AssetList".
                /// </summary>
                internal static IFilterModifier AssetList() {
                    return new QueryFilterContext("$AssetList");
                }

                /// <summary>
                /// Context "$IdeaContext".
                /// </summary>
                internal static IFilterModifier IdeaContext() {
                    return new QueryFilterContext("$IdeaContext");
                }

                /// <summary>
                /// Context "$Epic", also produced by NewEpicTreeFiltersModifiers.Epics.Context.
                /// </summary>
                internal static IFilterModifier Epic() {
                    return new QueryFilterContext("$Epic");
                }

                /// <summary>
                /// The only Common.Context factory that passes a configuration; its token
                /// "Epic.SuperAndUp" is the same one Common.Epic.EpicRoot.Include targets.
                /// </summary>
                internal static IFilterModifier EpicRoot() {
                    return new QueryFilterContext("$EpicRoot", new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Epic.SuperAndUp"
                    }); 
                }

                /// <summary>
                /// Context "$EpicCategory".
                /// </summary>
                internal static IFilterModifier EpicCategory() {
                    return new QueryFilterContext("$EpicCategory");
                }

                /// <summary>
                /// Context "$Status".
                /// </summary>
                internal static IFilterModifier Status() {
                    return new QueryFilterContext("$Status");
                }
                /// <summary>
                /// Context "$Category".
                /// </summary>
                internal static IFilterModifier Category() {
                    return new QueryFilterContext("$Category");
                }

                /// <summary>
                /// Context "$StrategicTheme".
                /// </summary>
                internal static IFilterModifier StrategicTheme() {
                    return new QueryFilterContext("$StrategicTheme");
                }

                /// <summary>
                /// Context "$StrategicThemesLevel", paired with the count context below.
                /// </summary>
                internal static IFilterModifier StrategicThemesLevel() {
                    return new QueryFilterContext("$StrategicThemesLevel");
                }

                /// <summary>
                /// Context "$StrategicThemesLevelCount".
                /// </summary>
                internal static IFilterModifier StrategicThemesLevelCount() {
                    return new QueryFilterContext("$StrategicThemesLevelCount");
                }

                /// <summary>
                /// Context "$DefaultStrategicTheme".
                /// </summary>
                internal static IFilterModifier DefaultStrategicTheme() {
                    return new QueryFilterContext("$DefaultStrategicTheme");
                }

                /// <summary>
                /// Context "$OwnersCount".
                /// </summary>
                internal static IFilterModifier OwnersCount() {
                    return new QueryFilterContext("$OwnersCount");
                }

                /// <summary>
                /// Context "$EpicUnassigned".
                /// </summary>
                internal static IFilterModifier EpicUnassigned() {
                    return new QueryFilterContext("$EpicUnassigned");
                }

                /// <summary>
                /// Context "$EpicRootUnassigned".
                /// </summary>
                internal static IFilterModifier EpicRootUnassigned() {
                    return new QueryFilterContext("$EpicRootUnassigned");
                }

                /// <summary>
                /// Context "$StrategicThemeCount", singular Theme, distinct from "$ThemeCount"
                /// above.
                /// </summary>
                internal static IFilterModifier StrategicThemeCount() {
                    return new QueryFilterContext("$StrategicThemeCount");
                }
            }

            /// <summary>
            /// Member modifiers: a protected check, label, ownership and scope relations,
            /// collaborator flag and WorksOn.
            /// </summary>
            internal static class Member {
                #region CheckPolarity
                /// <summary>
                /// Pairs the "Member.IsProtected" token with the value ResolverManager.Default.True
                /// returns for filterMeta, with CheckPolarity and Action left at their defaults.
                /// </summary>
                internal static IFilterModifier CheckProtected(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Member.IsProtected"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.True(filterMeta));
                }
                #endregion

                /// <summary>
                /// Single modifier on the member's default role.
                /// </summary>
                internal static class DefaultRole {
                    /// <summary>
                    /// Targets "Member.DefaultRole" with default Action.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.DefaultRole"
                        }); 
                    }
                }

                /// <summary>
                /// Include, exclude and not-exists on the member's labels; the three share one
                /// token and differ only in Action.
                /// </summary>
                internal static class MemberLabels {
                    /// <summary>
                    /// Default Action on "Member.MemberLabels".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.MemberLabels"
                        });
                    }
                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.MemberLabels",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                    /// <summary>
                    /// Same token with ActionType.NotExists, the third action used on this
                    /// attribute.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.MemberLabels",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// Exclude and include on owned regression tests; here Exclude is declared first,
                /// which has no effect on behaviour.
                /// </summary>
                internal static class OwnedRegressionTests {
                    /// <summary>
                    /// ActionType.Exclude on "Member.OwnedRegressionTests".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.OwnedRegressionTests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                    /// <summary>
                    /// Default Action on the same token. The Configuration() form with parentheses
                    /// builds the same object as the form without them.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "Member.OwnedRegressionTests"
                        });
                    }
                }

                /// <summary>
                /// Exclude and include on owned workitems.
                /// </summary>
                internal static class OwnedWorkitems {
                    /// <summary>
                    /// ActionType.Exclude on "Member.OwnedWorkitems". The Planning and TeamRoom
                    /// Owner filters use a bracketed form of this same path with ActionType.Exists.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.OwnedWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }

                    /// <summary>
                    /// Default Action on "Member.OwnedWorkitems".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.OwnedWorkitems"
                        });
                    }
                }

                /// <summary>
                /// Member scope relations, plus nested paths that go one step further from the
                /// scope.
                /// </summary>
                internal static class Scopes {
                    /// <summary>
                    /// Default Action on "Member.Scopes".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.Scopes"
                        }); 
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.Scopes",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }

                    /// <summary>
                    /// Two-step path from a member through its scopes to those scopes' members.
                    /// </summary>
                    internal static class Members {
                        /// <summary>
                        /// Targets "Member.Scopes.Members"; MyHome.Summary.Owner.Member uses a
                        /// variant that filters the scopes with [AssetState!='Closed'] first.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Member.Scopes.Members"
                            });
                        }
                    }

                    /// <summary>
                    /// Path from a member through scopes to regression tests.
                    /// </summary>
                    internal static class RegressionTests {
                        /// <summary>
                        /// Targets "Member.Scopes.RegressionTests" with default Action.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Member.Scopes.RegressionTests"
                            });
                        }
                    }

                    /// <summary>
                    /// Path from a member through scopes to workitems.
                    /// </summary>
                    internal static class Workitems {
                        /// <summary>
                        /// Targets "Member.Scopes.Workitems" with default Action.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Member.Scopes.Workitems"
                            });
                        }
                    }
                }

                /// <summary>
                /// Include and exclude on the collaborator flag.
                /// </summary>
                internal static class IsCollaborator {
                    /// <summary>
                    /// Default Action on "Member.IsCollaborator".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.IsCollaborator"
                        });
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.IsCollaborator",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// WorksOn relation, with a nested clearing check variant.
                /// </summary>
                internal static class WorksOn {
                    /// <summary>
                    /// Plain modifier on "Member.WorksOn" with default Action, no Clear and no
                    /// resolved value.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.WorksOn"
                        }); 
                    }

                    /// <summary>
                    /// The extra Clear.Check nesting only shapes the call path to the checked,
                    /// clearing variant below.
                    /// </summary>
                    internal static class Clear {
                        internal static class Check {
                            /// <summary>
                            /// Sets Clear = true and CheckPolarity = false on "Member.WorksOn" and
                            /// pairs it with ResolverManager.Default.Context.Scope for filterMeta.
                            /// TeamRoom.MemberList.Filter.WorksOn builds the same configuration but
                            /// takes its value from ResolverManager.TeamRoom.Scope.
                            /// </summary>
                            internal static IFilterModifier Include(IFilterMeta filterMeta) {
                                var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                    AttributeDefinitionToken = "Member.WorksOn",
                                    Clear = true,
                                    CheckPolarity = false
                                };

                                return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.Context.Scope(filterMeta));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Modifiers on member labels and the members they group.
            /// </summary>
            internal static class MemberLabel {
                /// <summary>
                /// Targets "MemberLabel.IsDeleted" with default Action through a plain
                /// QueryFilterModifier; no resolver is called.
                /// </summary>
                internal static IFilterModifier Deleted(IFilterMeta filterMeta) {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "MemberLabel.IsDeleted"
                    });
                }

                /// <summary>
                /// Path from a label to its members.
                /// </summary>
                internal static class Members {
                    /// <summary>
                    /// Default Action on "MemberLabel.Members".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MemberLabel.Members"
                        });
                    }

                    /// <summary>
                    /// Path from a label through its members to their scopes.
                    /// </summary>
                    internal static class Scopes {
                        /// <summary>
                        /// Targets "MemberLabel.Members.Scopes" with default Action.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "MemberLabel.Members.Scopes"
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Message receipt modifiers, all on "MessageReceipt." tokens.
            /// </summary>
            internal static class MessageReceipt {
                /// <summary>
                /// Pairs "MessageReceipt.AssetState" with the AssetState.Closed resolver value for
                /// filterMeta, in the same shape as Common.BaseAsset.AssetState.CheckClosed but on
                /// the receipt's own attribute.
                /// </summary>
                internal static IFilterModifier CheckArchived(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "MessageReceipt.AssetState"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                }

                /// <summary>
                /// Excluding modifier on the receipt's asset state.
                /// </summary>
                internal static class AssetState {
                    /// <summary>
                    /// ActionType.Exclude on "MessageReceipt.AssetState"; there is no Include
                    /// partner here.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        }); 
                    }
                }

                /// <summary>
                /// Receipt ID attribute.
                /// </summary>
                internal static class ID {
                    /// <summary>
                    /// Default Action on "MessageReceipt.ID".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.ID"
                        }); 
                    }
                }

                /// <summary>
                /// The receipt flags below each get one Include on a token of the same name, with
                /// default Action.
                /// </summary>
                internal static class IsArchived {
                    /// <summary>
                    /// Targets "MessageReceipt.IsArchived"; IsUnarchived below is a separate token,
                    /// not the excluded form of this one.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.IsArchived"
                        }); 
                    }
                }

                /// <summary>
                /// Targets "MessageReceipt.IsDeletable" through the Include below.
                /// </summary>
                internal static class IsDeletable {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.IsDeletable"
                        }); 
                    }
                }

                /// <summary>
                /// Targets "MessageReceipt.IsRead"; IsUnread is its own token further down.
                /// </summary>
                internal static class IsRead {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.IsRead"
                        }); 
                    }
                }

                /// <summary>
                /// Targets "MessageReceipt.IsUnarchived" with default Action.
                /// </summary>
                internal static class IsUnarchived {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.IsUnarchived"
                        }); 
                    }
                }

                /// <summary>
                /// Targets "MessageReceipt.IsUnread" with default Action.
                /// </summary>
                internal static class IsUnread {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "MessageReceipt.IsUnread"
                        }); 
                    }
                }
            }

            /// <summary>
            /// One date context under a general query-context group.
            /// </summary>
            internal static class QueryContext {
                /// <summary>
                /// Same "$StartDate" context that the build-run and report classes produce.
                /// </summary>
                internal static IFilterModifier StartDate() {
                    return new QueryFilterContext("$StartDate");
                }
            }

            /// <summary>
            /// Timesheet state contexts and attribute modifiers.
            /// </summary>
            internal static class Timesheet {
                /// <summary>
                /// Context "$ToState", paired with "$FromState" below.
                /// </summary>
                internal static IFilterModifier ToState() {
                    return new QueryFilterContext("$ToState");
                }
                /// <summary>
                /// Context "$FromState".
                /// </summary>
                internal static IFilterModifier FromState() {
                    return new QueryFilterContext("$FromState");
                }
                /// <summary>
                /// Context "$LatestStartDate".
                /// </summary>
                internal static IFilterModifier LatestStartDate() {
                    return new QueryFilterContext("$LatestStartDate");
                }
                /// <summary>
                /// Timesheet member attribute.
                /// </summary>
                internal static class Member {
                    /// <summary>
                    /// Default Action on "Timesheet.Member".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timesheet.Member"
                        });
                    }
                }
                /// <summary>
                /// Who changed the timesheet.
                /// </summary>
                internal static class ChangedBy{
                    /// <summary>
                    /// Default Action on "Timesheet.ChangedBy".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timesheet.ChangedBy"
                        });
                    }
                }
                /// <summary>
                /// Timesheet asset state as recorded on the timesheet.
                /// </summary>
                internal static class AssetState{
                    /// <summary>
                    /// Targets "Timesheet.AssetState"; CurrentState below reads through "Now"
                    /// instead.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timesheet.AssetState"
                        });
                    }
                }
                /// <summary>
                /// Current asset state through the "Now" step.
                /// </summary>
                internal static class CurrentState{
                    /// <summary>
                    /// Targets "Timesheet.Now.AssetState", which differs from AssetState.Include
                    /// only by the Now segment in the path.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timesheet.Now.AssetState"
                        });
                    }
                }

            }

            /// <summary>
            /// A clearing modifier with no attribute token.
            /// </summary>
            internal static class ThresholdExceeded {
                /// <summary>
                /// The only configuration in this tree that sets Clear = true without any
                /// AttributeDefinitionToken, so the token stays at whatever Configuration defaults
                /// to.
                /// </summary>
                internal static IFilterModifier Clear() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration { Clear = true });
                }
            }

            /// <summary>
            /// Allocation budget modifiers and budget contexts.
            /// </summary>
            internal static class Allocation {
                internal static class Budget {
                    /// <summary>
                    /// Default Action on "Allocation.Budget"; the other Budget methods are
                    /// name-only contexts.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Allocation.Budget"
                        }); 
                    }

                    /// <summary>
                    /// Context "$BudgetMaxChangeDate", paired with the min date below.
                    /// </summary>
                    internal static IFilterModifier MaxChangeDate() {
                        return new QueryFilterContext("$BudgetMaxChangeDate");
                    }

                    /// <summary>
                    /// Context "$BudgetMinChangeDate".
                    /// </summary>
                    internal static IFilterModifier MinChangeDate() {
                        return new QueryFilterContext("$BudgetMinChangeDate");
                    }

                    /// <summary>
                    /// Context "$BudgetEstimateTotal".
                    /// </summary>
                    internal static IFilterModifier EstimateTotal() {
                        return new QueryFilterContext("$BudgetEstimateTotal");
                    }

                    /// <summary>
                    /// Context "$BudgetNoneOpenEstimate".
                    /// </summary>
                    internal static IFilterModifier NoneOpenEstimate() {
                        return new QueryFilterContext("$BudgetNoneOpenEstimate");
                    }

                    /// <summary>
                    /// Context "$BudgetNoneClosedEstimate".
                    /// </summary>
                    internal static IFilterModifier NoneClosedEstimate() {
                        return new QueryFilterContext("$BudgetNoneClosedEstimate");
                    }

                    /// <summary>
                    /// Context "$BudgetScopeLabel".
                    /// </summary>
                    internal static IFilterModifier ScopeLabel() {
                        return new QueryFilterContext("$BudgetScopeLabel");
                    }

                    /// <summary>
                    /// Context "$BudgetApplicableScopes".
                    /// </summary>
                    internal static IFilterModifier ApplicableScopes() {
                        return new QueryFilterContext("$BudgetApplicableScopes");
                    }
                    /// <summary>
                    /// Context "$BudgetApplicableStrategicThemes".
                    /// </summary>
                    internal static IFilterModifier ApplicableStrategicThemes() {
                        return new QueryFilterContext("$BudgetApplicableStrategicThemes");
                    }
                }
            }

            /// <summary>
            /// Epic relation modifiers. Most pair Include with Exclude on one token; a few use
            /// NotExists, Clear or a checked context instead.
            /// </summary>
            internal static class Epic {
                /// <summary>
                /// Blocking issues: include, exclude and a checked context.
                /// </summary>
                internal static class BlockingIssues {
                    /// <summary>
                    /// Default Action on "Epic.BlockingIssues".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.BlockingIssues"
                        });
                    }
                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.BlockingIssues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                    /// <summary>
                    /// Despite the name, this builds no Exists action: it binds the context
                    /// "$ShowBlockedOnly" to the ResolverManager.Default.True value for filterMeta.
                    /// </summary>
                    internal static IFilterModifier Exists(IFilterMeta filterMeta) {
                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$ShowBlockedOnly", ResolverManager.Default.True(filterMeta));
                    }
                }

                /// <summary>
                /// Exclude on the epic's planned completion target.
                /// </summary>
                internal static class Milestone {
                    /// <summary>
                    /// The class is named Milestone but the token is "Epic.PlannedCompletionBy",
                    /// with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.PlannedCompletionBy",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Request links on an epic.
                /// </summary>
                internal static class Requests {
                    /// <summary>
                    /// Default Action on "Epic.Requests". Common.Request.Requests.Include targets
                    /// the same token.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Requests"
                        });
                    }
                    /// <summary>
                    /// ActionType.Exclude on the token "Request.Epics", set from the request side.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Epics",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Epic status.
                /// </summary>
                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Status"
                        });
                    }
                }

                /// <summary>
                /// Epic category; DependencyBoard.Epic.RollupCategory uses the same token with
                /// Clear set.
                /// </summary>
                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Category"
                        });
                    }
                }

                /// <summary>
                /// Epic priority.
                /// </summary>
                internal static class Priority {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Priority"
                        });
                    }
                }

                /// <summary>
                /// Absence check on epic ancestors within the current scope.
                /// </summary>
                internal static class AncestorsInCurrentScope {
                    /// <summary>
                    /// NotExists on "Epic.SuperAndUp[Scope=$Scope]". The bracket restricts
                    /// ancestors to those whose Scope equals the $Scope variable, the name
                    /// Common.Context.Scope passes to its context.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SuperAndUp[Scope=$Scope]",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// Strategic themes reached from any epic above the workitem.
                /// </summary>
                internal static class StrategicThemes {
                    /// <summary>
                    /// NotExists on "Workitem.SuperMeAndUp:Epic.StrategicThemes". The path walks
                    /// the workitem and its supers, the ":Epic" segment narrows them to epics, and
                    /// the last step takes their themes.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Workitem.SuperMeAndUp:Epic.StrategicThemes",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                    /// <summary>
                    /// Clearing variant on the same path.
                    /// </summary>
                    internal static class Clear {
                        /// <summary>
                        /// Same token as NotExists above with Clear = true and Action left at its
                        /// default.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Workitem.SuperMeAndUp:Epic.StrategicThemes",
                                Clear = true
                            });
                        }
                    }
                }
                /// <summary>
                /// Dependants of an epic.
                /// </summary>
                internal static class Dependants {
                    /// <summary>
                    /// Default Action on "Epic.Dependants".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Dependants"
                        });
                    }
                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Dependants",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Dependencies of an epic.
                /// </summary>
                internal static class Dependencies {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Dependencies"
                        });
                    }

                    /// <summary>
                    /// ActionType.Exclude on "Epic.Dependencies".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Dependencies",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Epic hierarchy: include through "SuperAndMe", absence of a super.
                /// </summary>
                internal static class Epics {
                    /// <summary>
                    /// Targets "Epic.SuperAndMe", which includes the epic itself; EpicRoot.Include
                    /// uses "Epic.SuperAndUp" instead.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SuperAndMe"
                        }); 
                    }

                    /// <summary>
                    /// NotExists on "Epic.Super". EpicRoot.NotExists below builds an identical
                    /// configuration.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Super",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// Root-level hierarchy variant.
                /// </summary>
                internal static class EpicRoot {
                    /// <summary>
                    /// Same "Epic.SuperAndUp" token that Common.Context.EpicRoot passes with its
                    /// "$EpicRoot" context.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SuperAndUp"
                        }); 
                    }

                    /// <summary>
                    /// Identical configuration to Epics.NotExists: NotExists on "Epic.Super".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Super",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// Split-from relation for epics.
                /// </summary>
                internal static class SplitFromEpic {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SplitFrom"
                        });
                    }
                }

                /// <summary>
                /// Owners reached from the epic hierarchy, through a clearing variant only.
                /// </summary>
                internal static class Owners {
                    internal static class Clear {
                        /// <summary>
                        /// Clear = true on "Workitem.SuperMeAndUp.Owners", a path that starts at
                        /// Workitem rather than Epic even though it sits under Common.Epic.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                                                    {
                                                                        Clear = true,
                                                                        AttributeDefinitionToken = "Workitem.SuperMeAndUp.Owners"
                                                                    });
                        }
                    }
                }

            }

            /// <summary>
            /// Actual modifiers: member, scope, team, timebox and workitem paths.
            /// </summary>
            internal static class Actual {
                internal static class Member {
                    /// <summary>
                    /// Default Action on "Actual.Member".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Actual.Member"
                        });
                    }

                    /// <summary>
                    /// Labels of the actual's member.
                    /// </summary>
                    internal static class MemberLabels {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Actual.Member.MemberLabels"
                            });
                        }
                    }
                }

                /// <summary>
                /// Default Action on "Actual.Scope".
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Actual.Scope"
                        }); 
                    }
                }

                /// <summary>
                /// Default Action on "Actual.Team".
                /// </summary>
                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Actual.Team"
                        }); 
                    }
                }

                /// <summary>
                /// Timebox of the actual, plus its asset state.
                /// </summary>
                internal static class Timebox {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Actual.Timebox"
                        });
                    }

                    /// <summary>
                    /// Asset state of the actual's timebox, in plain and checked form.
                    /// </summary>
                    internal static class AssetState {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Actual.Timebox.AssetState"
                            });
                        }

                        /// <summary>
                        /// Pairs "Actual.Timebox.AssetState" with the AssetState.Closed resolver
                        /// value for filterMeta, in the same shape as the other CheckClosed
                        /// factories but three steps down the path.
                        /// </summary>
                        internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                            var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Actual.Timebox.AssetState"
                            };

                            return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                        }
                    }
                }

                /// <summary>
                /// Paths from an actual to its workitem's theme and asset type.
                /// </summary>
                internal static class Workitem {
                    internal static class Theme {
                        /// <summary>
                        /// Targets "Actual.Workitem.ParentAndUp:Theme": the parent chain above the
                        /// workitem, narrowed to Theme by the ":Theme" segment.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Actual.Workitem.ParentAndUp:Theme"
                            }); 
                        }
                    }
                    /// <summary>
                    /// Asset type across the workitem and its parent.
                    /// </summary>
                    internal static class ParentAndMe{
                        internal static class AssetType{
                            /// <summary>
                            /// Targets "Actual.Workitem.ParentAndMe.AssetType", which uses
                            /// ParentAndMe, not the ParentAndUp walk in Theme above.
                            /// </summary>
                            internal static IFilterModifier Include() {
                                return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Actual.Workitem.ParentAndMe.AssetType"
                                }); 
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Modifiers over asset-type metadata.
            /// </summary>
            internal static class AssetType {
                internal static class Base {
                    /// <summary>
                    /// Default Action on "AssetType.Base".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "AssetType.Base"
                        }); 
                    }
                }
                /// <summary>
                /// Canned flag on asset types, exclude only.
                /// </summary>
                internal static class IsCanned {
                    /// <summary>
                    /// ActionType.Exclude on "AssetType.IsCanned".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "AssetType.IsCanned",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }
            /// <summary>
            /// Build project scopes.
            /// </summary>
            internal static class BuildProject {
                internal static class Scopes {
                    /// <summary>
                    /// Default Action on "BuildProject.Scopes".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildProject.Scopes"
                        });
                    }
                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildProject.Scopes",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }

            /// <summary>
            /// Build run relations: project, change sets, completed workitems and found defects.
            /// </summary>
            internal static class BuildRun {
                internal static class BuildProject {
                    /// <summary>
                    /// Default Action on "BuildRun.BuildProject".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.BuildProject"
                        });
                    }

                    /// <summary>
                    /// Scopes reached through the run's build project.
                    /// </summary>
                    internal static class Scopes {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "BuildRun.BuildProject.Scopes"
                            });
                        }
                    }

                    /// <summary>
                    /// Exclusions across every run of the same build project. The nested Exclude
                    /// classes hold a method named AssetContext rather than being methods
                    /// themselves.
                    /// </summary>
                    internal static class BuildRuns {
                        internal static class CompletesPrimaryWorkitems {
                            internal static class Exclude {
                                /// <summary>
                                /// ActionType.Exclude on
                                /// "BuildRun.BuildProject.BuildRuns.CompletesPrimaryWorkitems",
                                /// which reaches from one run to the workitems completed by any run
                                /// of its project.
                                /// </summary>
                                internal static IFilterModifier AssetContext() {
                                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                    {
                                        AttributeDefinitionToken = "BuildRun.BuildProject.BuildRuns.CompletesPrimaryWorkitems",
                                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                                    });
                                }
                            }
                        }

                        /// <summary>
                        /// Defect-side counterpart of CompletesPrimaryWorkitems.
                        /// </summary>
                        internal static class FoundDefects {
                            internal static class Exclude {
                                /// <summary>
                                /// ActionType.Exclude on
                                /// "BuildRun.BuildProject.BuildRuns.FoundDefects".
                                /// </summary>
                                internal static IFilterModifier AssetContext() {
                                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                    {
                                        AttributeDefinitionToken = "BuildRun.BuildProject.BuildRuns.FoundDefects",
                                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                                    });
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Change sets of a run, and workitems reached through them.
                /// </summary>
                internal static class ChangeSets {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.ChangeSets"
                        });
                    }

                    /// <summary>
                    /// Targets "BuildRun.ChangeSets.PrimaryWorkitems";
                    /// Deliveries.ChangeSets.PrimaryWorkitems and
                    /// Bundles.ChangeSets.PrimaryWorkitems follow the same final two steps from
                    /// other starting assets.
                    /// </summary>
                    internal static class PrimaryWorkitems {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "BuildRun.ChangeSets.PrimaryWorkitems"
                            });
                        }
                    }
                }

                /// <summary>
                /// Workitems directly completed by this run.
                /// </summary>
                internal static class CompletesPrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.CompletesPrimaryWorkitems"
                        });
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude; the project-wide form is under
                    /// BuildProject.BuildRuns.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.CompletesPrimaryWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Defects found in this run.
                /// </summary>
                internal static class FoundDefects {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.FoundDefects"
                        });
                    }

                    /// <summary>
                    /// ActionType.Exclude on "BuildRun.FoundDefects".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "BuildRun.FoundDefects",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }

            /// <summary>
            /// The class is plural Deliveries but every token starts with the singular "Delivery.".
            /// </summary>
            internal static class Deliveries {
                internal static class ChangeSets {
                    /// <summary>
                    /// Default Action on "Delivery.ChangeSets".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Delivery.ChangeSets"
                        });
                    }

                    /// <summary>
                    /// Workitems reached through a delivery's change sets.
                    /// </summary>
                    internal static class PrimaryWorkitems {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Delivery.ChangeSets.PrimaryWorkitems"
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Change set relations: build runs, workitems, bundles and deliveries.
            /// </summary>
            internal static class ChangeSet {
                internal static class BuildRuns {
                    /// <summary>
                    /// Default Action on "ChangeSet.BuildRuns".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ChangeSet.BuildRuns"
                        });
                    }
                }

                internal static class PrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ChangeSet.PrimaryWorkitems"
                        });
                    }

                    public static IFilterModifier Any() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ChangeSet.PrimaryWorkitems.@Any"
                        });
                    }
                }

                /// <summary>
                /// Bundles holding the change set.
                /// </summary>
                internal static class Bundles {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ChangeSet.Bundles"
                        });
                    }
                }

                /// <summary>
                /// Deliveries holding the change set.
                /// </summary>
                internal static class Deliveries {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ChangeSet.Deliveries"
                        });
                    }
                }
            }

            /// <summary>
            /// Defect relation modifiers, mostly include and exclude pairs per token.
            /// </summary>
            internal static class Defect {
                internal static class SuperMeAndUp {
                    /// <summary>
                    /// Targets "Defect.SuperMeAndUp", which includes the defect itself with its
                    /// supers.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.SuperMeAndUp"
                        });
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.SuperMeAndUp",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Primary workitems the defect affects; PrimaryWorkitem.AffectedByDefects is the
                /// reverse direction.
                /// </summary>
                internal static class AffectedPrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.AffectedPrimaryWorkitems"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.AffectedPrimaryWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Issues blocking the defect.
                /// </summary>
                internal static class BlockingIssues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.BlockingIssues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.BlockingIssues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Defects or other items depending on this defect.
                /// </summary>
                internal static class Dependants {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Dependants"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Dependants",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Split-from relation, targeting "Defect.SplitFrom".
                /// </summary>
                internal static class SplitFromDefect {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.SplitFrom"
                        });
                    }
                }
                
                /// <summary>
                /// Dependencies of the defect.
                /// </summary>
                internal static class Dependencies {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Dependencies"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Dependencies",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Build runs in which the defect was found; BuildRun.FoundDefects is the reverse
                /// path.
                /// </summary>
                internal static class FoundInBuildRuns {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.FoundInBuildRuns"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.FoundInBuildRuns",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Issues linked to the defect.
                /// </summary>
                internal static class Issues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Issues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Issues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Requests linked to the defect.
                /// </summary>
                internal static class Requests {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Requests"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Requests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Release of the defect, include only.
                /// </summary>
                internal static class Release {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Release"
                        });
                    }
                }

                /// <summary>
                /// Defect type, include only.
                /// </summary>
                internal static class Type {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Type"
                        });
                    }
                }

                /// <summary>
                /// Who verified the defect, include only.
                /// </summary>
                internal static class VerifiedBy {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.VerifiedBy"
                        });
                    }
                }

                /// <summary>
                /// Existence check on child items.
                /// </summary>
                internal static class Children {
                    /// <summary>
                    /// The configuration sets ActionType.Exists on "Defect.Children" and takes no
                    /// filterMeta; Story.Children.Exists builds the story equivalent.
                    /// </summary>
                    internal static IFilterModifier Exists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Defect.Children",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                        });
                    }
                }
            }

            /// <summary>
            /// Environment key, include only.
            /// </summary>
            internal static class Environment {
                internal static class Key {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Environment.Key"
                        });
                    }
                }
            }

            /// <summary>
            /// Goal modifiers on category, priority, targeting, workitems and scope.
            /// </summary>
            internal static class Goal {
                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Goal.Category"
                        });
                    }
                }

                internal static class Priority {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Goal.Priority"
                        });
                    }
                }

                /// <summary>
                /// Targeting relation with a checked removal and a plain include.
                /// </summary>
                internal static class TargetedBy {
                    /// <summary>
                    /// The only factory in this tree that uses ActionType.Remove. It pairs
                    /// "Goal.TargetedBy.ChildrenMeAndDown" with
                    /// ResolverManager.Default.Context.PrimaryScope for filterMeta in a
                    /// CheckQueryFilter.
                    /// </summary>
                    internal static IFilterModifier Remove(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Goal.TargetedBy.ChildrenMeAndDown",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Remove
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.Context.PrimaryScope(filterMeta));
                    }

                    /// <summary>
                    /// Same token as Remove with default Action and no resolved value.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Goal.TargetedBy.ChildrenMeAndDown"
                        });
                    }
                }

                /// <summary>
                /// Workitems of a goal, exclude only.
                /// </summary>
                internal static class Workitems {
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Goal.Workitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// The class name flattens the path "Goal.Workitems.ChildrenMeAndDown" into one
                /// identifier.
                /// </summary>
                internal static class WorkitemsChildrenMeAndDown {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Goal.Workitems.ChildrenMeAndDown"
                        });
                    }
                }

                /// <summary>
                /// Scope of a goal, walked downward.
                /// </summary>
                internal static class Scope {
                    internal static class ChildrenMeAndDown {
                        /// <summary>
                        /// Targets "Goal.Scope.ChildrenMeAndDown": the goal's scope plus every
                        /// scope below it.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Goal.Scope.ChildrenMeAndDown"
                            });
                        }

                        /// <summary>
                        /// Workitems in the goal's scope tree.
                        /// </summary>
                        internal static class Workitems {
                            internal static IFilterModifier Include() {
                                return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Goal.Scope.ChildrenMeAndDown.Workitems"
                                });
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Idea modifiers: author, category, forum, ID, appropriateness and status.
            /// </summary>
            internal static class Idea {
                internal static class Author {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.Author"
                        });
                    }
                }

                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.Category"
                        });
                    }
                }

                internal static class Forum {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.Forum"
                        });
                    }
                }

                /// <summary>
                /// ID of an idea, include and exclude.
                /// </summary>
                internal static class ID {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.ID"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.ID",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Appropriateness flag with a checked form.
                /// </summary>
                internal static class IsAppropriate {
                    /// <summary>
                    /// Pairs "Idea.IsAppropriate" with ResolverManager.Default.False for
                    /// filterMeta; the method is named CheckClosed but no asset-state resolver is
                    /// involved.
                    /// </summary>
                    internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Idea.IsAppropriate"
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.False(filterMeta));
                    }

                    /// <summary>
                    /// Plain include on the same flag, without a resolved value.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.IsAppropriate"
                        });
                    }
                }

                /// <summary>
                /// Idea status.
                /// </summary>
                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Idea.Status"
                        });
                    }
                }
            }

            /// <summary>
            /// Forum of an idea category.
            /// </summary>
            internal static class IdeaCategory {
                internal static class Forum {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "IdeaCategory.Forum"
                        });
                    }
                }
            }

            /// <summary>
            /// Suspended flag on idea users.
            /// </summary>
            internal static class IdeaUser {
                internal static class IsSuspended {
                    /// <summary>
                    /// Pairs "IdeaUser.IsSuspended" with ResolverManager.Default.True, whereas
                    /// Idea.IsAppropriate.CheckClosed uses False, so the two checks resolve to
                    /// opposite constants.
                    /// </summary>
                    internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "IdeaUser.IsSuspended"
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.True(filterMeta));
                    }

                    /// <summary>
                    /// Plain include on the suspended flag.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "IdeaUser.IsSuspended"
                        });
                    }
                }
            }

            /// <summary>
            /// Issue modifiers; each relation gets Include and, where present, Exclude on one
            /// shared token.
            /// </summary>
            internal static class Issue {
                /// <summary>
                /// Primary workitems blocked by the issue.
                /// </summary>
                internal static class BlockedPrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.BlockedPrimaryWorkitems"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.BlockedPrimaryWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Epics blocked by the issue; Epic.BlockingIssues is the reverse path.
                /// </summary>
                internal static class BlockedEpics {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.BlockedEpics"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.BlockedEpics",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Category"
                        });
                    }
                }

                /// <summary>
                /// Targets "Issue.CheckInactivate"; Request, RegressionTest, Retrospective and
                /// Workitem each have the same CheckInactivate and CheckReactivate pair on their
                /// own token.
                /// </summary>
                internal static class CheckInactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.CheckInactivate"
                        });
                    }
                }

                /// <summary>
                /// Targets "Issue.CheckReactivate".
                /// </summary>
                internal static class CheckReactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.CheckReactivate"
                        });
                    }
                }

                /// <summary>
                /// Owner of the issue.
                /// </summary>
                internal static class Owner {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Owner"
                        });
                    }
                }

                /// <summary>
                /// Primary workitems linked to the issue.
                /// </summary>
                internal static class PrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.PrimaryWorkitems"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.PrimaryWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                internal static class Priority {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Priority"
                        });
                    }
                }

                /// <summary>
                /// Requests linked to the issue.
                /// </summary>
                internal static class Requests {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Requests"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Requests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Resolution reason, include only.
                /// </summary>
                internal static class ResolutionReason {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.ResolutionReason"
                        }); 
                    }
                }

                /// <summary>
                /// Retrospectives linked to the issue.
                /// </summary>
                internal static class Retrospectives {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Retrospectives"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Retrospectives",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Scope of the issue, plus its parent chain.
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Scope"
                        });
                    }

                    /// <summary>
                    /// Targets "Issue.Scope.ParentMeAndUp": the scope and every scope above it.
                    /// </summary>
                    internal static class ParentMeAndUp {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Issue.Scope.ParentMeAndUp"
                            });
                        }
                    }
                }

                /// <summary>
                /// Source of the issue.
                /// </summary>
                internal static class Source {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Source"
                        });
                    }
                }

                /// <summary>
                /// Team of the issue.
                /// </summary>
                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Issue.Team"
                        });
                    }
                }
            }

            /// <summary>
            /// Label key, include only.
            /// </summary>
            internal static class Label {
                internal static class Key{
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration{
                            AttributeDefinitionToken = "Label.Key"
                        });
                    }
                }
            }

            /// <summary>
            /// List modifiers on asset state, team and scheme selection.
            /// </summary>
            internal static class List {
                internal static class AssetState {
                    /// <summary>
                    /// ActionType.Exclude on "List.AssetState".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "List.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Team of a list.
                /// </summary>
                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "List.Team"
                        });
                    }
                }
                /// <summary>
                /// Scopes of the schemes that select the list.
                /// </summary>
                internal static class SelectedInSchemes{
                    internal static class Scopes{
                        /// <summary>
                        /// The bracket [AssetState!='Deleted'] drops deleted schemes before the
                        /// Scopes step is taken.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                                               {
                                                                   AttributeDefinitionToken="List.SelectedInSchemes[AssetState!='Deleted'].Scopes"
                                                               });
                        }
                    }
                }
            }

            /// <summary>
            /// Publication ID.
            /// </summary>
            internal static class Publication {
                internal static class ID {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Publication.ID"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Scopes at a planning level.
            /// </summary>
            internal static class PlanningLevel {
                internal static class Scopes {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "PlanningLevel.Scopes"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Primary workitem relations and attributes.
            /// </summary>
            internal static class PrimaryWorkitem {
                /// <summary>
                /// Defects affecting the primary workitem.
                /// </summary>
                internal static class AffectedByDefects{
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "PrimaryWorkitem.AffectedByDefects"
                                });
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "PrimaryWorkitem.AffectedByDefects",
                                     Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                                });
                    }
                }

                /// <summary>
                /// Asset type of a primary workitem, plus a clearing form.
                /// </summary>
                internal static class AssetType {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.AssetType"
                        }); 
                    }

                    /// <summary>
                    /// Same token as AssetType.Include with Clear = true.
                    /// </summary>
                    internal static class Clear {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.AssetType",
                                Clear = true
                            });
                        }
                    }
                }

                /// <summary>
                /// Change sets of a primary workitem, and what they lead to.
                /// </summary>
                internal static class ChangeSets {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.ChangeSets"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.ChangeSets",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }

                    /// <summary>
                    /// Build runs reached through the workitem's change sets.
                    /// </summary>
                    internal static class BuildRuns {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.ChangeSets.BuildRuns"
                            });
                        }
                    }

                    /// <summary>
                    /// Declared as a non-static class but holds only a static method; the token is
                    /// "PrimaryWorkitem.ChangeSets.Bundles".
                    /// </summary>
                    internal class Bundles {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.ChangeSets.Bundles"
                            }); 
                        }
                    }

                    /// <summary>
                    /// Same shape as Bundles, targeting "PrimaryWorkitem.ChangeSets.Deliveries".
                    /// </summary>
                    internal class Deliveries {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.ChangeSets.Deliveries"
                            }); 
                        }
                    }
                }

                /// <summary>
                /// Build runs that completed the workitem.
                /// </summary>
                internal static class CompletedInBuildRuns {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "PrimaryWorkitem.CompletedInBuildRuns"
                                });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "PrimaryWorkitem.CompletedInBuildRuns",
                                    Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                                });
                    }
                }

                /// <summary>
                /// Theme above the workitem and absence of a parent.
                /// </summary>
                internal static class Theme {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.ParentAndUp:Theme"
                        }); 
                    }

                    /// <summary>
                    /// NotExists on "PrimaryWorkitem.Parent" rather than on the ":Theme" path that
                    /// Include uses, so it tests for a missing direct parent.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.Parent",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        }); 
                    }
                }

                /// <summary>
                /// Priority of a primary workitem.
                /// </summary>
                internal static class Priority {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.Priority"
                        });
                    }
                }

                internal static class Source {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.Source"
                        });
                    }
                }

                /// <summary>
                /// Status of a primary workitem.
                /// </summary>
                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.Status"
                        });
                    }
                }
                /// <summary>
                /// Checked existence of open blocking issues.
                /// </summary>
                internal static class Blocked {
                    /// <summary>
                    /// ActionType.Exists on "PrimaryWorkitem.BlockingIssues[AssetState!='Closed']",
                    /// paired with ResolverManager.Default.False for filterMeta. The bracket keeps
                    /// only blocking issues whose asset state is not 'Closed'.
                    /// </summary>
                    internal static IFilterModifier ShowPrimaryWorkitem(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "PrimaryWorkitem.BlockingIssues[AssetState!='Closed']",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.False(filterMeta));
                    }
                }

                /// <summary>
                /// Effective asset state attribute; Common.Context.EffectiveAssetState is the
                /// context of the same name.
                /// </summary>
                internal static class EffectiveAssetState {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.EffectiveAssetState"
                        });
                    }
                }

                /// <summary>
                /// ID of a primary workitem.
                /// </summary>
                internal static class ID {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "PrimaryWorkitem.ID"
                        });
                    }
                }
            }

            /// <summary>
            /// Regression test modifiers.
            /// </summary>
            internal static class RegressionTest {
                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Category"
                        });
                    }
                }

                /// <summary>
                /// The class is singular RegressionSuite but the token is plural
                /// "RegressionTest.RegressionSuites", with ActionType.Exclude.
                /// </summary>
                internal static class RegressionSuite {
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.RegressionSuites",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// CheckInactivate and CheckReactivate pairs follow the same pattern as Issue's.
                /// </summary>
                internal static class CheckInactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.CheckInactivate"
                        });
                    }
                }

                internal static class CheckReactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.CheckReactivate"
                        });
                    }
                }
                /// <summary>
                /// Owners of a regression test, include and not-exists.
                /// </summary>
                internal static class Owners {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Owners"
                        });
                    }

                    /// <summary>
                    /// NotExists on "RegressionTest.Owners".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Owners",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// Scope of a regression test.
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Scope"
                        }); 
                    }
                }

                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Status"
                        }); 
                    }
                }

                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "RegressionTest.Team"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Request modifiers on category, links, owner, scope and status.
            /// </summary>
            internal static class Request {
                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.Category"
                                });
                    }
                }

                /// <summary>
                /// Items that spurred the request.
                /// </summary>
                internal static class SpurredBy {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.SpurredBy"
                                });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.SpurredBy",
                                    Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                                });
                    }
                }

                /// <summary>
                /// Same check pair as Issue, on Request tokens.
                /// </summary>
                internal static class CheckInactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.CheckInactivate"
                                });
                    }
                }

                internal static class CheckReactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.CheckReactivate"
                                });
                    }
                }

                /// <summary>
                /// Issues linked to the request.
                /// </summary>
                internal static class Issues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Issues"
                        });
                    }
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Issues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Owner of the request; RequestList.Owner.Context pairs this token with a "$Owner"
                /// context.
                /// </summary>
                internal static class Owner {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Owner"
                        });
                    }
                }

                /// <summary>
                /// Primary workitems linked to the request.
                /// </summary>
                internal static class PrimaryWorkitems {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.PrimaryWorkitems"
                        }); 
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.PrimaryWorkitems",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
                /// <summary>
                /// Epics linked to the request; Include targets "Request.Epics" while Exclude
                /// targets "Epic.Requests".
                /// </summary>
                internal static class Epics {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Epics"
                        }); 
                    }

                    /// <summary>
                    /// ActionType.Exclude on "Epic.Requests", the token
                    /// Common.Epic.Requests.Include also uses.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Requests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
                /// <summary>
                /// Both methods here target "Epic.Requests" even though the class sits under
                /// Request.
                /// </summary>
                internal static class Requests {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Requests"
                        }); 
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.Requests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Priority of the request.
                /// </summary>
                internal static class Priority {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.Priority"
                                });
                    }
                }

                /// <summary>
                /// Resolution reason of the request.
                /// </summary>
                internal static class ResolutionReason {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.ResolutionReason"
                        });
                    }
                }

                /// <summary>
                /// Scope of the request.
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Scope"
                        });
                    }
                }

                internal static class Source {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                                {
                                    AttributeDefinitionToken = "Request.Source"
                                });
                    }
                }

                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Request.Status"
                        });
                    }
                }
            }

            /// <summary>
            /// Retrospective modifiers.
            /// </summary>
            internal static class Retrospective {
                internal static class CheckInactivate {
                    internal static IFilterModifier Include() {
                       return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                       {
                           AttributeDefinitionToken = "Retrospective.CheckInactivate"
                       });
                    }
                }

                internal static class CheckReactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.CheckReactivate"
                        });
                    }
                }

                /// <summary>
                /// Issues linked to the retrospective.
                /// </summary>
                internal static class Issues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.Issues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.Issues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Scope of the retrospective and its parent chain.
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.Scope"
                        }); 
                    }

                    /// <summary>
                    /// Targets "Retrospective.Scope.ParentMeAndUp".
                    /// </summary>
                    internal static class ParentMeAndUp {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Retrospective.Scope.ParentMeAndUp"
                            });
                        }
                    }
                }

                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.Team"
                        }); 
                    }
                }

                /// <summary>
                /// Timebox of the retrospective.
                /// </summary>
                internal static class Timebox {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Retrospective.Timebox"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Schedule modifiers.
            /// </summary>
            internal static class Schedule {
                internal static class ScheduledScopes {
                    /// <summary>
                    /// Targets "Schedule.ScheduledScopes". DropDowns.ScopeSchedule pairs the same
                    /// token with a resolved asset value.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Schedule.ScheduledScopes"
                        }); 
                    }
                }

                /// <summary>
                /// Timeboxes in a schedule.
                /// </summary>
                internal static class Timeboxes {
                    internal static IFilterModifier Include()
                    {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Schedule.Timeboxes"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Scope modifiers: build projects, members, hierarchy, planning, labels, status and
            /// targets.
            /// </summary>
            internal static class Scope {
                /// <summary>
                /// Build projects of a scope.
                /// </summary>
                internal static class BuildProjects {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.BuildProjects"
                        });
                    }
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.BuildProjects",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// ID of a scope.
                /// </summary>
                internal static class ID {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.ID"
                        });
                    }
                }

                /// <summary>
                /// Members of a scope, include and exclude.
                /// </summary>
                internal static class Members {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Members"
                        }); 
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Members",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Owner of a scope.
                /// </summary>
                internal static class Owner {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Owner"
                        }); 
                    }
                }

                /// <summary>
                /// The class is Parent but the token steps on to "Scope.Parent.ID".
                /// </summary>
                internal static class Parent {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Parent.ID"
                        }); 
                    }
                }

                /// <summary>
                /// The scope and its ancestors.
                /// </summary>
                internal static class ParentMeAndUp {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.ParentMeAndUp"
                        });
                    }
                }

                /// <summary>
                /// Planning level of a scope.
                /// </summary>
                internal static class PlanningLevel {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.PlanningLevel"
                        });
                    }
                }

                internal static class Schedule {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Schedule"
                        });
                    }
                }

                /// <summary>
                /// Labels on a scope.
                /// </summary>
                internal static class ScopeLabels {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.ScopeLabels"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.ScopeLabels",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Status"
                        }); 
                    }
                }

                /// <summary>
                /// Targets of a scope.
                /// </summary>
                internal static class Targets {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Targets"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Scope.Targets",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }

            /// <summary>
            /// Scope label modifiers.
            /// </summary>
            internal static class ScopeLabel {
                internal static class ID {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "ScopeLabel.ID"
                        }); 
                    }
                }
                /// <summary>
                /// Scopes carrying the label.
                /// </summary>
                internal static class Scopes {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "ScopeLabel.Scopes"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "ScopeLabel.Scopes",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }

            /// <summary>
            /// Story relation modifiers.
            /// </summary>
            internal static class Story {
                /// <summary>
                /// The story and its supers.
                /// </summary>
                internal static class SuperMeAndUp {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.SuperMeAndUp"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.SuperMeAndUp",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Issues blocking the story.
                /// </summary>
                internal static class BlockingIssues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.BlockingIssues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.BlockingIssues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Category of the story.
                /// </summary>
                internal static class Category {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Category"
                        });
                    }
                }

                /// <summary>
                /// Existence check on story children.
                /// </summary>
                internal static class Children {
                    internal static IFilterModifier Exists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Children",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                        });
                    }
                }

                /// <summary>
                /// Customer of the story.
                /// </summary>
                internal static class Customer {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Customer"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Customer",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Dependants of the story.
                /// </summary>
                internal static class Dependants {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Dependants"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Dependants",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Split-from relation, token "Story.SplitFrom".
                /// </summary>
                internal static class SplitFromStory {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.SplitFrom"
                        });
                    }
                }

                /// <summary>
                /// Dependencies of the story.
                /// </summary>
                internal static class Dependencies {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Dependencies"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Dependencies",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Where the story was identified.
                /// </summary>
                internal static class IdentifiedIn {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.IdentifiedIn"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.IdentifiedIn",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Issues linked to the story.
                /// </summary>
                internal static class Issues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Issues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Issues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Requests linked to the story.
                /// </summary>
                internal static class Requests {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Requests"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Requests",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Release of the story.
                /// </summary>
                internal static class Release {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Release"
                        });
                    }
                }

                /// <summary>
                /// Risk of the story.
                /// </summary>
                internal static class Risk {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Story.Risk"
                        });
                    }
                }
            }

            /// <summary>
            /// Subscription modifiers.
            /// </summary>
            internal static class Subscription {
                internal static class AssetState {
                    /// <summary>
                    /// ActionType.Exclude on "Subscription.AssetState".
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Subscription.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        }); 
                    }
                }

                /// <summary>
                /// Subscriber of a subscription.
                /// </summary>
                internal static class Subscriber {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Subscription.Subscriber"
                        }); 
                    }
                }
            }

            /// <summary>
            /// Task status.
            /// </summary>
            internal static class Task {
                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Task.Status"
                        });
                    }
                }
            }
            /// <summary>
            /// Team modifiers.
            /// </summary>
            internal static class Team {
                internal static class Scopes {
                    /// <summary>
                    /// Class Scopes under Team but the token reads "Team.Workitems.Scope", reaching
                    /// scopes through the team's workitems.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Team.Workitems.Scope"
                        });
                    }
                }
            }


            /// <summary>
            /// Test status.
            /// </summary>
            internal static class Test {
                internal static class Status {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Test.Status"
                        });
                    }
                }
            }

            /// <summary>
            /// Test set relation modifiers, mirroring the Story set.
            /// </summary>
            internal static class TestSet {
                internal static class SuperMeAndUp {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.SuperMeAndUp"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.SuperMeAndUp",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Issues blocking the test set.
                /// </summary>
                internal static class BlockingIssues {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.BlockingIssues"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.BlockingIssues",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Dependants of the test set.
                /// </summary>
                internal static class Dependants {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.Dependants"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.Dependants",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Dependencies of the test set.
                /// </summary>
                internal static class Dependencies {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.Dependencies"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "TestSet.Dependencies",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }
            }

            /// <summary>
            /// Customer of a theme.
            /// </summary>
            internal static class Theme {
                internal static class Customer {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Theme.Customer"
                        });
                    }                    
                }
            }

            /// <summary>
            /// Timebox modifiers on owner, schedule and state code.
            /// </summary>
            internal static class Timebox {
                internal static class Owner {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timebox.Owner"
                        }); 
                    }
                }

                /// <summary>
                /// Schedule of a timebox, and scopes reached through it.
                /// </summary>
                internal static class Schedule {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Timebox.Schedule"
                        }); 
                    }

                    /// <summary>
                    /// Targets "Timebox.Schedule.ScheduledScopes"; MyHome.Summary.Iteration.Scope
                    /// uses the same token.
                    /// </summary>
                    internal static class ScheduledScopes {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Timebox.Schedule.ScheduledScopes"
                            }); 
                        }
                    }
                }

                /// <summary>
                /// State code of a timebox, plain and checked.
                /// </summary>
                internal static class State {
                    internal static class Code {
                        /// <summary>
                        /// Default Action on "Timebox.State.Code".
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Timebox.State.Code"
                            }); 
                        }

                        /// <summary>
                        /// Same token with ActionType.Exclude.
                        /// </summary>
                        internal static IFilterModifier Exclude() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Timebox.State.Code",
                                Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                            });
                        }

                        /// <summary>
                        /// Pairs "Timebox.State.Code" with
                        /// ResolverManager.Default.TimeboxState.Closed for filterMeta, the
                        /// timebox-specific resolver rather than AssetState.Closed.
                        /// </summary>
                        internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                            var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Timebox.State.Code"
                            };

                            return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.TimeboxState.Closed(filterMeta));
                        }

                        /// <summary>
                        /// Same configuration and resolver as CheckClosed, wrapped in
                        /// CheckQueryFilterAssetState instead of CheckQueryFilter, as with
                        /// BaseAsset's ExcludeClosedAssetState.
                        /// </summary>
                        internal static IFilterModifier CheckClosedAssetState(IFilterMeta filterMeta) {
                            var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Timebox.State.Code"
                            };

                            return new CheckQueryFilterAssetState(configuration, ResolverManager.Default.TimeboxState.Closed(filterMeta));
                        }
                    }
                }
            }

            /// <summary>
            /// Workitem modifiers, the broadest set after Common.Epic.
            /// </summary>
            internal static class Workitem {
                internal static class Estimate {
                    /// <summary>
                    /// Sits under Workitem but targets "PrimaryWorkitem.Estimate". It sets
                    /// ActionType.NotExists with CheckPolarity = true, paired with
                    /// ResolverManager.Default.Null for filterMeta; it is the only factory here
                    /// that sets CheckPolarity to true.
                    /// </summary>
                    internal static IFilterModifier NotExists(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration{
                            AttributeDefinitionToken = "PrimaryWorkitem.Estimate",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            CheckPolarity = true
                        };

                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.Null(filterMeta));
                    }
                }

                /// <summary>
                /// Asset type of a workitem, with include, exclude and clearing forms.
                /// </summary>
                internal static class AssetType {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.AssetType"
                        }); 
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.AssetType",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                    /// <summary>
                    /// Clearing form on the same token.
                    /// </summary>
                    internal static class Clear {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.AssetType",
                                Clear = true
                            });
                        }
                    }
                }

                /// <summary>
                /// Asset state of the workitem's super.
                /// </summary>
                internal static class SuperAssetState {
                    /// <summary>
                    /// Sets ActionType.Include explicitly, like Milestone.Date.Include, on
                    /// "Workitem.Super.AssetState".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Super.AssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Include
                        }); 
                    }
                }

                /// <summary>
                /// Check pair on Workitem tokens, as under Issue and Request.
                /// </summary>
                internal static class CheckInactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.CheckInactivate"
                        });
                    }
                }

                internal static class CheckReactivate {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.CheckReactivate"
                        });
                    }
                }

                /// <summary>
                /// Goals of a workitem.
                /// </summary>
                internal static class Goals {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Goals"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Goals",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }
                }

                /// <summary>
                /// Owners of a workitem: include, exclude, not-exists and clearing include.
                /// </summary>
                internal static class Owners {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Owners"
                        });
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Owners",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        });
                    }

                    /// <summary>
                    /// ActionType.NotExists on "Workitem.Owners".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Owners",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                    /// <summary>
                    /// Clear = true on the same token; MyHome.Summary.Workitems.SubQuery.Owners
                    /// builds an identical configuration.
                    /// </summary>
                    internal static class Clear {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.Owners",
                                Clear = true
                            });
                        }
                    }
                }


                /// <summary>
                /// Parent of a workitem, include and exclude.
                /// </summary>
                internal static class Parent {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Parent"
                        }); 
                    }

                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Parent",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        }); 
                    }
                }

                /// <summary>
                /// Themes above the workitem, with a "Now" variant.
                /// </summary>
                internal static class Theme {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.ParentAndUp:Theme"
                        });
                    }

                    /// <summary>
                    /// NotExists on the same ":Theme" path Include uses, unlike
                    /// PrimaryWorkitem.Theme.NotExists, which tests the direct parent.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.ParentAndUp:Theme",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }

                    /// <summary>
                    /// Variants whose tokens carry '#' after the relation name; otherwise they
                    /// match the Theme methods above.
                    /// </summary>
                    internal static class Now {
                        /// <summary>
                        /// Targets "Workitem.ParentAndUp#:Theme", which differs from Theme.Include
                        /// only by the '#' marker.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.ParentAndUp#:Theme"
                            });
                        }

                        /// <summary>
                        /// NotExists on the '#' form of the theme path.
                        /// </summary>
                        internal static IFilterModifier NotExists() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.ParentAndUp#:Theme",
                                Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                            });
                        }
                    }
                }

                /// <summary>
                /// Direct super of a workitem.
                /// </summary>
                internal static class Super {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Super"
                        });
                    }
                }

                /// <summary>
                /// Epics above a workitem.
                /// </summary>
                internal static class Epics {
                    /// <summary>
                    /// Targets "Workitem.SuperMeAndUp:Epic": the workitem and its supers, narrowed
                    /// to epics.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.SuperMeAndUp:Epic"
                        });
                    }

                    /// <summary>
                    /// NotExists on "Workitem.Super", the direct super, not the ":Epic" path that
                    /// Include walks.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Super",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        });
                    }
                }

                /// <summary>
                /// '#' form of the epic path, include only.
                /// </summary>
                internal static class EpicsNow {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.SuperMeAndUp#:Epic"
                        });
                    }
                }

                /// <summary>
                /// Scope of a workitem, with asset-state exclusion and hierarchy walks.
                /// </summary>
                internal static class Scope {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Scope"
                        }); 
                    }

                    /// <summary>
                    /// Same token with ActionType.Exclude.
                    /// </summary>
                    internal static IFilterModifier Exclude() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Scope",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                        }); ;
                    }

                    /// <summary>
                    /// Asset state of the workitem's scope, with the '#' marker.
                    /// </summary>
                    internal static class AssetState {
                        /// <summary>
                        /// ActionType.Exclude on "Workitem.Scope#.AssetState".
                        /// </summary>
                        internal static IFilterModifier Exclude() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.Scope#.AssetState",
                                Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                            }); ;
                        }
                    }

                    /// <summary>
                    /// The scope and every scope below it.
                    /// </summary>
                    internal static class ChildrenMeAndDown {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.Scope.ChildrenMeAndDown"
                            }); 
                        }
                    }

                    /// <summary>
                    /// The scope and its ancestors, plus their workitems.
                    /// </summary>
                    internal static class ParentMeAndUp {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.Scope.ParentMeAndUp"
                            });
                        }

                        /// <summary>
                        /// Targets "Workitem.Scope.ParentMeAndUp.Workitems".
                        /// </summary>
                        internal static class Workitems {
                            internal static IFilterModifier Include() {
                                return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                    AttributeDefinitionToken = "Workitem.Scope.ParentMeAndUp.Workitems"
                                });
                            }
                        }
                    }
                    /// <summary>
                    /// Walks down then up: "Workitem.Scope.ChildrenMeAndDown.ParentMeAndUp".
                    /// </summary>
                    internal static class MeAndUpAndDown{
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                            {
                                AttributeDefinitionToken = "Workitem.Scope.ChildrenMeAndDown.ParentMeAndUp"
                            });
                        }
                    }

                }

                /// <summary>
                /// Team of a workitem, include and not-exists.
                /// </summary>
                internal static class Team {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Team"
                        }); 
                    }

                    /// <summary>
                    /// NotExists on "Workitem.Team".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Team",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                        }); 
                    }
                }

                /// <summary>
                /// Timebox of a workitem, plus its state code.
                /// </summary>
                internal static class Timebox {
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Workitem.Timebox"
                        }); 
                    }

                    /// <summary>
                    /// State code reached through the workitem's timebox.
                    /// </summary>
                    internal static class State {
                        internal static class Code {
                            internal static IFilterModifier Include() {
                                return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                    AttributeDefinitionToken = "Workitem.Timebox.State.Code"
                                });
                            }
                        }
                    }
                }

                /// <summary>
                /// Asset type across a workitem and its parent.
                /// </summary>
                internal static class ParentAndMe {
                    internal static class AssetType {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Workitem.ParentAndMe.AssetType"
                            }); ;
                        }
                    }
                }

                /// <summary>
                /// Theme-related paths above a workitem, including clearing variants on owners.
                /// </summary>
                internal static class ParentMeAndUp {
                    internal static class Theme {
                        internal static class Customer {
                            /// <summary>
                            /// Targets "Workitem.ParentMeAndUp:Theme.Customer", using ParentMeAndUp
                            /// where Workitem.Theme uses ParentAndUp.
                            /// </summary>
                            internal static IFilterModifier Include() {
                                return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                                   {
                                                                       AttributeDefinitionToken = "Workitem.ParentMeAndUp:Theme.Customer"
                                                                   });
                            }
                        }
                        /// <summary>
                        /// Clearing existence check for owner-less themes.
                        /// </summary>
                        internal static class NoOwners{
                            internal static class Clear{
                                /// <summary>
                                /// Exists on "Workitem.ParentMeAndUp:Theme[Owners.@Count='0']" with
                                /// Clear = true. The bracket compares each theme's owner count to
                                /// '0', so a theme with 0 owners meets it and one with 2 owners
                                /// does not.
                                /// </summary>
                                internal static IFilterModifier Include() {
                                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                                       {
                                                                            AttributeDefinitionToken="Workitem.ParentMeAndUp:Theme[Owners.@Count='0']",
                                                                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                                                                            , Clear=true
                                                                       });
                                }
                            }
                        }

                        /// <summary>
                        /// Clearing include on theme owners.
                        /// </summary>
                        internal static class Owners{
                            internal static class Clear{
                                /// <summary>
                                /// Clear = true on "Workitem.ParentMeAndUp:Theme.Owners"; NoOwners
                                /// above covers themes with no owners on the same path.
                                /// </summary>
                                internal static IFilterModifier Include() {
                                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                                       {
                                                                            AttributeDefinitionToken="Workitem.ParentMeAndUp:Theme.Owners"
                                                                            , Clear=true
                                                                       });
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Strategic theme scope walk.
            /// </summary>
            internal static class StrategicTheme{
                internal static class Scope{
                    internal static class ChildrenMeAndDown{
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "StrategicTheme.Scope.ChildrenMeAndDown"
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Bundle path to workitems.
            /// </summary>
            internal static class Bundles {
                internal static class ChangeSets {
                    internal static class PrimaryWorkitems {
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                                AttributeDefinitionToken = "Bundle.ChangeSets.PrimaryWorkitems"
                            });
                        }
                    }
                }
            }
            /// <summary>
            /// Parent status of a task or test.
            /// </summary>
            internal static class TaskTest{
                internal static class Parent{
                    internal static class Status{
                        /// <summary>
                        /// Targets "Workitem.Parent:PrimaryWorkitem.Status": the parent is narrowed
                        /// to PrimaryWorkitem before Status is read.
                        /// </summary>
                        internal static IFilterModifier Include() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                               {
                                                                   AttributeDefinitionToken = "Workitem.Parent:PrimaryWorkitem.Status"
                                                               });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drop-down filters.
        /// </summary>
        internal static class DropDowns {
            internal static class ScopeSchedule {
                /// <summary>
                /// Pairs "Schedule.ScheduledScopes" with ResolverManager.Default.Context.Asset for
                /// filterMeta.
                /// </summary>
                internal static IFilterModifier ScheduleForParentScope(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Schedule.ScheduledScopes"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.Context.Asset(filterMeta));
                }
            }
        }

        /// <summary>
        /// Epic breakdown modifiers, mostly on paths that reach epics from workitems.
        /// </summary>
        internal static class EpicBreakdown {
            internal static class Team {
                /// <summary>
                /// The context name "$TeamFilter" differs from the "$Team" that Common.Context.Team
                /// yields.
                /// </summary>
                internal static IFilterModifier Context() {
                    return new QueryFilterContext("$TeamFilter");
                }
            }
            /// <summary>
            /// Epic status seen from a workitem.
            /// </summary>
            internal static class Status {
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SuperMeAndUp:Epic.Status" 
                    });
                }
            }
            /// <summary>
            /// Epic category seen from a workitem.
            /// </summary>
            internal static class Category{
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SuperMeAndUp:Epic.Category" 
                    });
                }
            }
            /// <summary>
            /// Themes of the workitem's descendants, and absence of parents.
            /// </summary>
            internal static class Theme{
                /// <summary>
                /// The path takes the workitem and its subs, drops those in the 'Dead' state, and
                /// then walks each remaining item's ParentAndUp chain, narrowed to Theme.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SubsMeAndDown[AssetState!='Dead'].ParentAndUp:Theme" 
                    });
                }

                /// <summary>
                /// NotExists on
                /// "Workitem.SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead';Parent]". The ';'
                /// joins two bracket terms: a state other than 'Dead' and a Parent term.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead';Parent]",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists 
                    });
                }
            }
            /// <summary>
            /// Teams of the workitem's non-excluded primary workitems.
            /// </summary>
            internal static class BacklogTeam {
                /// <summary>
                /// The bracket compares AssetState with the $AssetState variable, the name that
                /// EpicList, ProjectList and RequestList bind through their asset-state checks.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SubsMeAndDown:PrimaryWorkitem[AssetState!=$AssetState].Team" 
                    });
                }

                /// <summary>
                /// Same path as Include with ActionType.NotExists.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Workitem.SubsMeAndDown:PrimaryWorkitem[AssetState!=$AssetState].Team",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists
                    });
                }
            }
        }

        /// <summary>
        /// My Home summary modifiers.
        /// </summary>
        internal static class MyHome{
            internal static class Summary{
                
                /// <summary>
                /// Clear = true on "Member.ID", with Action at its default.
                /// </summary>
                internal static IFilterModifier Member() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken="Member.ID"   , Clear=true });
                }
                /// <summary>
                /// Iteration-level member and scope paths.
                /// </summary>
                internal static class Iteration{
                    /// <summary>
                    /// Same token as Common.Timebox.Schedule.ScheduledScopes.Include.
                    /// </summary>
                    internal static IFilterModifier Scope() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken="Timebox.Schedule.ScheduledScopes"   });
                    }
                    /// <summary>
                    /// Clear = true on "Timebox.Schedule.ScheduledScopes.Members".
                    /// </summary>
                    internal static IFilterModifier Member() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken="Timebox.Schedule.ScheduledScopes.Members" , Clear=true  });
                    }
                }
                /// <summary>
                /// Owner filter pieces.
                /// </summary>
                internal static class Owner{
                    /// <summary>
                    /// Scopes are first narrowed to those whose state is not 'Closed', then their
                    /// members are taken.
                    /// </summary>
                    internal static IFilterModifier Member() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken="Member.Scopes[AssetState!='Closed'].Members"   });
                    }
                    /// <summary>
                    /// Name-only "$Owner" context; RequestList.Owner.Context yields the same name
                    /// with a token.
                    /// </summary>
                    internal static IFilterModifier OwnerFilter() {
                        return new QueryFilterContext("$Owner");
                    }
                }
                /// <summary>
                /// Workitem filters that share the "$MyHomeClosedState" and "$MyHomeOwner" context
                /// names. The Owners and NoOwners tokens read those names, so they depend on one of
                /// the closed-state factories and OwnersFilterContext supplying them.
                /// </summary>
                internal static class Workitems{
                    /// <summary>
                    /// Binds "$MyHomeClosedState" to the AssetState.Closed resolver value for
                    /// filterMeta.
                    /// </summary>
                    internal static IFilterModifier BaseClosedOwnerFilter(IFilterMeta filterMeta) {
                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$MyHomeClosedState", ResolverManager.Default.AssetState.Closed(filterMeta));
                    }
                    /// <summary>
                    /// Binds the same "$MyHomeClosedState" name to AssetState.Dead instead, the
                    /// same Closed and Dead split as EpicList's two methods.
                    /// </summary>
                    internal static IFilterModifier CheckClosedOwnerFilter(IFilterMeta filterMeta) { 
                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$MyHomeClosedState", ResolverManager.Default.AssetState.Dead(filterMeta));
                    }
                    /// <summary>
                    /// Supplies the "$MyHomeOwner" name that the Owners token compares IDs against.
                    /// </summary>
                    internal static IFilterModifier OwnersFilterContext() {
                        return new QueryFilterContext("$MyHomeOwner");
                    }

                    /// <summary>
                    /// Targets "PrimaryWorkitem.ParentAndUp" with no ":Theme" narrowing, though the
                    /// method is named Theme.
                    /// </summary>
                    internal static IFilterModifier Theme() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken= "PrimaryWorkitem.ParentAndUp" });
                    }
                    internal static IFilterModifier AssetType() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration(){ AttributeDefinitionToken="PrimaryWorkitem.AssetType" });
                    }
                    /// <summary>
                    /// Exists with Clear = true on a path that walks the workitem and its children,
                    /// keeps those whose state differs from $MyHomeClosedState, and then checks for
                    /// an owner whose ID equals $MyHomeOwner.
                    /// </summary>
                    internal static IFilterModifier Owners() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { 
                             AttributeDefinitionToken="PrimaryWorkitem.ChildrenMeAndDown[AssetState!=$MyHomeClosedState].Owners[ID=$MyHomeOwner]"
                            ,Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                            , Clear=true
                        });
                    }
                    /// <summary>
                    /// Exists with Clear = true. The ';' joins two conditions in one bracket, a
                    /// state other than $MyHomeClosedState and an owner count equal to '0', so a
                    /// child with 0 owners that is not in that state meets both.
                    /// </summary>
                    internal static IFilterModifier NoOwners() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                           {
                                                               AttributeDefinitionToken = "PrimaryWorkitem.ChildrenMeAndDown[AssetState!=$MyHomeClosedState;Owners.@Count='0']"
                                                               , Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                                                               , Clear=true
                                                           });
                    }

                    /// <summary>
                    /// Timebox state code of a primary workitem.
                    /// </summary>
                    internal static IFilterModifier TimeboxState() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken= "PrimaryWorkitem.Timebox.State.Code" });
                    }
                    /// <summary>
                    /// Targets "Theme.Scope.ChildrenMeAndDown"; the underscore in the name keeps it
                    /// distinct from Theme and Scope in this class.
                    /// </summary>
                    internal static IFilterModifier Theme_Scope() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken= "Theme.Scope.ChildrenMeAndDown" });
                    }
                    internal static IFilterModifier Status() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration(){ AttributeDefinitionToken="PrimaryWorkitem.Status" });
                    }
                    /// <summary>
                    /// Targets "Workitem.Scope", the same token as Common.Workitem.Scope.Include.
                    /// </summary>
                    internal static IFilterModifier Scope() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration(){ AttributeDefinitionToken="Workitem.Scope" });
                    }
                    internal static class SubQuery{//Used to save state for subQueries

                        //Use to clear out the owners only the first time through the subQuery
                        internal static IFilterModifier Owners() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() { AttributeDefinitionToken="Workitem.Owners" , Clear=true });
                        }
                    }
                    
                }

                /// <summary>
                /// Member summary filter.
                /// </summary>
                internal static class MemberSummary{
                    internal static class Filter{
                        /// <summary>
                        /// Name-only "$Scope" context, the same as Common.Context.Scope.
                        /// </summary>
                        internal static IFilterModifier Scope() {
                            return new QueryFilterContext("$Scope");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Planning contexts.
        /// </summary>
        internal static class Planning {
            /// <summary>
            /// Declared non-static, like its nested classes, although every member is static.
            /// </summary>
            internal class ReleasePlanning
            {
                internal class ReleaseScheduling
                {
                    /// <summary>
                    /// Contexts for orphaned-workitem scheduling.
                    /// </summary>
                    internal class OrphanedWorkitems
                    {
                        /// <summary>
                        /// Context "$ParentScope", also built by GoalsByTeam, GoalsByScope and
                        /// PlanningRoom.
                        /// </summary>
                        internal static IFilterModifier ParentScope() {
                            return new QueryFilterContext("$ParentScope");
                        }
                        internal static IFilterModifier RootEpic() {
                            return new QueryFilterContext("$RootEpic");
                        }
                        internal static IFilterModifier TransferredSubs()
                        {
                            return new QueryFilterContext("$TransferredSubs");
                        }
                        internal static IFilterModifier ParentTeam()
                        {
                            return new QueryFilterContext("$ParentTeam");
                        }
                    }
                    /// <summary>
                    /// Goals grouped by team.
                    /// </summary>
                    internal class GoalsByTeam
                    {
                        internal static IFilterModifier ParentScope()
                        {
                            return new QueryFilterContext("$ParentScope");
                        }

                        internal static IFilterModifier Team() {
                            return new QueryFilterContext("$Team");
                        }
                    }
                    /// <summary>
                    /// Goals grouped by scope.
                    /// </summary>
                    internal class GoalsByScope
                    {
                        internal static IFilterModifier ParentScope()
                        {
                            return new QueryFilterContext("$ParentScope");
                        }
                    }
                }
            }

            /// <summary>
            /// Iteration date contexts.
            /// </summary>
            internal static class IterationCommon{
                internal static class Filter{
                    internal static class EndTimeboxEndDate{
                        /// <summary>
                        /// Context "$SelectedTimeboxEndDate".
                        /// </summary>
                        internal static IFilterModifier SelectedTimeboxEndDate() {
                            return new QueryFilterContext("$SelectedTimeboxEndDate");
                        }
                    }
                    internal static class StartTimeboxBeginDate{
                        /// <summary>
                        /// Context "$SelectedTimeboxBeginDate".
                        /// </summary>
                        internal static IFilterModifier SelectedTimeboxBeginDate() {
                            return new QueryFilterContext("$SelectedTimeboxBeginDate");
                        }
                    }
                }
                /// <summary>
                /// Load-trend contexts for member groups.
                /// </summary>
                internal static class MemberGroupLoadTrend {
                    internal static class Filter {
                        internal static IFilterModifier Scope() {
                            return new QueryFilterContext("$Scope");
                        }
                        internal static IFilterModifier MemberGroup() {
                            return new QueryFilterContext("$MemberGroup");
                        }
                        internal static IFilterModifier StartTimeboxBeginDate() {
                            return new QueryFilterContext("$StartTimeboxBeginDate");
                        }
                        internal static IFilterModifier EndTimeboxEndDate() {
                            return new QueryFilterContext("$EndTimeboxEndDate");
                        }
                    }
                }

                /// <summary>
                /// Load-trend contexts for single members, with the group version's contexts plus
                /// "$Team".
                /// </summary>
                internal static class MemberLoadTrend {
                    internal static class Filter {
                        internal static IFilterModifier Scope() {
                            return new QueryFilterContext("$Scope");
                        }
                        internal static IFilterModifier Member() {
                            return new QueryFilterContext("$Member");
                        }
                        internal static IFilterModifier StartTimeboxBeginDate() {
                            return new QueryFilterContext("$StartTimeboxBeginDate");
                        }
                        internal static IFilterModifier EndTimeboxEndDate() {
                            return new QueryFilterContext("$EndTimeboxEndDate");
                        }
                        /// <summary>
                        /// Context "$Team", the same as Common.Context.Team.
                        /// </summary>
                        internal static IFilterModifier Team() {
                            return new QueryFilterContext("$Team");
                        }
                    }
                }
            }

            /// <summary>
            /// Member list filter for iteration planning.
            /// </summary>
            internal static class IterationPlanning{
                internal static class MemberList{
                    internal static class Filter{
            
                        /// <summary>
                        /// Exists on
                        /// "Member.OwnedWorkitems[Timebox=$Timebox;Scope=$Scope;AssetState!=$AssetStates;Team=$Team]".
                        /// The four ';'-joined terms read the context names that Common.Context
                        /// produces through Iteration, Scope, AssetStates and Team.
                        /// </summary>
                        internal static IFilterModifier Owner() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                               {
                                                                   AttributeDefinitionToken="Member.OwnedWorkitems[Timebox=$Timebox;Scope=$Scope;AssetState!=$AssetStates;Team=$Team]"
                                                                   ,Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                                                               });
                        }
                    }
                }
            }
            /// <summary>
            /// Iteration tracking member filter.
            /// </summary>
            internal static class IterationTracking {
                internal static class MemberList {
                    internal static class Filter {
                        /// <summary>
                        /// Same token and action as IterationPlanning.MemberList.Filter.Owner and
                        /// TeamRoom.MemberList.Filter.Owner.
                        /// </summary>
                        internal static IFilterModifier Owner() {
                            return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                                               {
                                                                   AttributeDefinitionToken = "Member.OwnedWorkitems[Timebox=$Timebox;Scope=$Scope;AssetState!=$AssetStates;Team=$Team]"
                                                                    , Action=  ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                                                               });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Report date and project contexts.
        /// </summary>
        internal static class Reports {
            /// <summary>
            /// The same two contexts as the BuildRunContentsSelect classes.
            /// </summary>
            internal static class BuildRunList {
                internal static IFilterModifier StartDate() {
                    return new QueryFilterContext("$StartDate");
                }

                internal static IFilterModifier EndDate() {
                    return new QueryFilterContext("$EndDate");
                }
            }
            /// <summary>
            /// Build report contexts.
            /// </summary>
            internal static class Builds{
                internal static class BuildRunContents {
                    /// <summary>
                    /// Context "$BuildProject".
                    /// </summary>
                    internal static IFilterModifier BuildProject_Context() {
                        return new QueryFilterContext("$BuildProject");
                    }

                    internal static IFilterModifier StartDate() {
                        return new QueryFilterContext("$StartDate");
                    }

                    internal static IFilterModifier EndDate() {
                        return new QueryFilterContext("$EndDate");
                    }
                }
            }
        }

        /// <summary>
        /// Team workspace context.
        /// </summary>
        internal static class Team{
            internal static class Workspace{
                /// <summary>
                /// Context "$AssetToken".
                /// </summary>
                internal static IFilterModifier AssetToken() {
                    return new QueryFilterContext("$AssetToken");
                }
            }
        }

        /// <summary>
        /// Primary workitem owner filters with Clear set.
        /// </summary>
        internal static class PrimaryWorkitem {
            internal static class Owners {
                /// <summary>
                /// Clear = true on "PrimaryWorkitem.Owners" with default Action.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.Owners",
                                Clear = true
                            }
                        );  
                }
                /// <summary>
                /// NotExists with Clear = true on the same token.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                            {
                                AttributeDefinitionToken = "PrimaryWorkitem.Owners",
                                Action =ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                                Clear = true
                            }
                        );  
                }
            }
        }

        /// <summary>
        /// Task board owner filters.
        /// </summary>
        internal static class TaskBoard {
            internal static class Owners {
                #region CheckPolarity
                /// <summary>
                /// Binds "$TaskBoardOwnerClosedState" to AssetState.Closed for filterMeta; the
                /// Include and NotExists tokens below read that name.
                /// </summary>
                internal static IFilterModifier BaseClosed(IFilterMeta filterMeta) {
                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$TaskBoardOwnerClosedState", ResolverManager.Default.AssetState.Closed(filterMeta));
                }

                /// <summary>
                /// Binds the same name to AssetState.Dead.
                /// </summary>
                internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$TaskBoardOwnerClosedState", ResolverManager.Default.AssetState.Dead(filterMeta));
                }
                #endregion

                /// <summary>
                /// The bracket keeps child items of asset type 'PrimaryWorkitem' or 'Task' whose
                /// state differs from $TaskBoardOwnerClosedState, then takes their owners, with
                /// Clear = true.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "PrimaryWorkitem.ChildrenMeAndDown[AssetType='PrimaryWorkitem','Task';AssetState!=$TaskBoardOwnerClosedState].Owners",
                        Clear = true
                    }); 
                }

                /// <summary>
                /// Exists with Clear = true on the same filtered children, with Owners.@Count='0'
                /// added as a third term.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "PrimaryWorkitem.ChildrenMeAndDown[AssetType='PrimaryWorkitem','Task';AssetState!=$TaskBoardOwnerClosedState;Owners.@Count='0']",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists,
                        Clear = true
                    }); 
                }
            }
        }

        /// <summary>
        /// Test board owner filters, the same as TaskBoard with 'Test' and its own state name.
        /// </summary>
        internal static class TestBoard {
            internal static class Owners {
                #region CheckPolarity
                /// <summary>
                /// Binds "$TestBoardOwnerClosedState" to AssetState.Closed.
                /// </summary>
                internal static IFilterModifier BaseClosed(IFilterMeta filterMeta) {
                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$TestBoardOwnerClosedState", ResolverManager.Default.AssetState.Closed(filterMeta));
                }

                internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilterContext("$TestBoardOwnerClosedState", ResolverManager.Default.AssetState.Dead(filterMeta));
                }
                #endregion

                /// <summary>
                /// Same shape as TaskBoard.Owners.Include, with 'Test' in the asset-type list and
                /// the "$TestBoardOwnerClosedState" variable.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "PrimaryWorkitem.ChildrenMeAndDown[AssetType='PrimaryWorkitem','Test';AssetState!=$TestBoardOwnerClosedState].Owners",
                        Clear = true
                    }); 
                }

                /// <summary>
                /// Same shape as TaskBoard.Owners.NotExists, for tests.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "PrimaryWorkitem.ChildrenMeAndDown[AssetType='PrimaryWorkitem','Test';AssetState!=$TestBoardOwnerClosedState;Owners.@Count='0']",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists,
                        Clear = true
                    }); 
                }
            }
        }

        /// <summary>
        /// Publication author.
        /// </summary>
        internal static class Publication {
            internal static class Author {
                /// <summary>
                /// Clear = true on "Publication.Author".
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Publication.Author",
                        Clear = true
                    }); 
                }
            }
        }

        /// <summary>
        /// Application modifiers on asset state and owner.
        /// </summary>
        internal static class Application {
            internal static class AssetState {
                #region CheckPolarity
                /// <summary>
                /// Pairs "Application.AssetState" with AssetState.Closed for filterMeta.
                /// </summary>
                internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Application.AssetState"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                }
                #endregion

                /// <summary>
                /// Default Action on the same token.
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Application.AssetState"
                    });
                }

                /// <summary>
                /// ActionType.Exclude on the same token.
                /// </summary>
                internal static IFilterModifier Exclude() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Application.AssetState",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                    });
                }
            }

            /// <summary>
            /// Application owner, with Clear set on both methods.
            /// </summary>
            internal static class Owner {
                /// <summary>
                /// Clear = true on "Application.Owner".
                /// </summary>
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Application.Owner",
                        Clear = true
                    }); 
                }

                /// <summary>
                /// NotExists with Clear = true.
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Application.Owner",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                        Clear = true
                    }); 
                }
            }
        }

        /// <summary>
        /// Grant modifiers, built like Application's.
        /// </summary>
        internal static class Grant {
            internal static class AssetState {
                #region CheckPolarity
                /// <summary>
                /// Pairs "Grant.AssetState" with AssetState.Closed for filterMeta.
                /// </summary>
                internal static IFilterModifier CheckClosed(IFilterMeta filterMeta) {
                    var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                        AttributeDefinitionToken = "Grant.AssetState"
                    };

                    return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.Default.AssetState.Closed(filterMeta));
                }
                #endregion

                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Grant.AssetState"
                    });
                }

                internal static IFilterModifier Exclude() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Grant.AssetState",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exclude
                    });
                }
            }

            /// <summary>
            /// Grant owner, with Clear on both methods.
            /// </summary>
            internal static class Owner {
                internal static IFilterModifier Include() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Grant.Owner",
                        Clear = true
                    }); 
                }
                /// <summary>
                /// NotExists with Clear = true on "Grant.Owner".
                /// </summary>
                internal static IFilterModifier NotExists() {
                    return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                    {
                        AttributeDefinitionToken = "Grant.Owner",
                        Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                        Clear = true
                    }); 
                }
            }
        }

        /// <summary>
        /// Planning-room scheduling contexts, the same as the
        /// Planning.ReleasePlanning.ReleaseScheduling goals classes.
        /// </summary>
        internal static class PlanningRoom {
            internal class ReleaseScheduling
            {
                internal class GoalsByTeam
                {
                    /// <summary>
                    /// Context "$ParentScope".
                    /// </summary>
                    internal static IFilterModifier ParentScope()
                    {
                        return new QueryFilterContext("$ParentScope");
                    }

                    internal static IFilterModifier Team() {
                        return new QueryFilterContext("$Team");
                    }
                }
                /// <summary>
                /// Goals-by-scope context.
                /// </summary>
                internal class GoalsByScope
                {
                    internal static IFilterModifier ParentScope()
                    {
                        return new QueryFilterContext("$ParentScope");
                    }
                }
            }
        }

        /// <summary>
        /// Environment view: test set to environment.
        /// </summary>
        internal static class EnvironmentMVR{
            internal static class TestSet{
                internal static class Suite{
                    /// <summary>
                    /// Targets "TestSet.Environment".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "TestSet.Environment"
                        }); 
                    }
                }
            }
        }

        internal static class Ideas{
            internal static class IdeaList{
                internal static class Forum{
                    internal static IFilterModifier ExcludeReadOnly() {
                        return new QueryFilterContext("ExcludeReadOnly");
                    }
                }
            }
        }

        /// <summary>
        /// Regression plan view modifiers.
        /// </summary>
        internal static class RegressionPlanMVR{
            internal static class RegressionSuite{
                internal static class Plan{
                    /// <summary>
                    /// Targets "RegressionSuite.RegressionPlan".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "RegressionSuite.RegressionPlan"
                        }); 
                    }
                }
            }

            internal static class TestSet{
                internal static class Suite{
                    /// <summary>
                    /// Test set to plan through its suite.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "TestSet.RegressionSuite.RegressionPlan"
                        }); 
                    }
                }
            }
        }

        /// <summary>
        /// Regression suite view modifiers.
        /// </summary>
        internal static class RegressionSuiteMVR{
            internal static class RegressionTest{
                internal static class Suites{
                    /// <summary>
                    /// Targets "RegressionTest.RegressionSuites" with default Action;
                    /// Common.RegressionTest.RegressionSuite.Exclude is the excluding form.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "RegressionTest.RegressionSuites"
                        }); 
                    }
                }
            }
            
            internal static class TestSet{
                internal static class Suite{
                    /// <summary>
                    /// Targets "TestSet.RegressionSuite".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "TestSet.RegressionSuite"
                        }); 
                    }
                }
            }
        }

        /// <summary>
        /// Regression test view modifiers.
        /// </summary>
        internal static class RegressionTestMVR{
            internal static class RegressionSuite{
                internal static class Tests{
                    /// <summary>
                    /// Targets "RegressionSuite.RegressionTests".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                        {
                            AttributeDefinitionToken = "RegressionSuite.RegressionTests"
                        }); 
                    }
                }
            }
        }

        /// <summary>
        /// Split-story list modifier.
        /// </summary>
        internal static class SplitStory {
            internal static class NewStorySplitList {
                internal static class SplitFrom {
                    /// <summary>
                    /// Targets "PrimaryWorkitem.SplitFrom".
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration() {
                            AttributeDefinitionToken = "PrimaryWorkitem.SplitFrom"
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Dependency board epic filters. Every factory here sets Clear = true.
        /// </summary>
        internal static class DependencyBoard {
            internal static class Epic {
                internal static class Owners {
                    /// <summary>
                    /// Clear = true on "Epic.Owners", written with the fully qualified
                    /// QueryFilterModifier name.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new ElviRa.Web.Filters.Modifiers.QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Owners",
                            Clear = true
                        });
                    }
                    /// <summary>
                    /// NotExists with Clear = true on "Epic.Owners".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new ElviRa.Web.Filters.Modifiers.QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Owners",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear =  true
                        });
                    }
                }

                /// <summary>
                /// The class is TargetTeam but the token is "Epic.Team".
                /// </summary>
                internal static class TargetTeam {
                    /// <summary>
                    /// NotExists with Clear = true on "Epic.Team".
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Team",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear = true
                        }); 
                    }

                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Team",
                            Clear = true
                        }); 
                    }
                }

                /// <summary>
                /// Teams of the epic's open descendants.
                /// </summary>
                internal static class Team {
                    /// <summary>
                    /// NotExists with Clear = true on the teams of primary workitems below the epic
                    /// whose state is not 'Closed'.
                    /// </summary>
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SubsMeAndDown:PrimaryWorkitem[AssetState!='Closed'].Team",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear = true
                        });
                    }

                    /// <summary>
                    /// Same path as NotExists with Action at its default.
                    /// </summary>
                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Epic.SubsMeAndDown:PrimaryWorkitem[AssetState!='Closed'].Team",
                            Clear=true
                        });
                    }
                }

                /// <summary>
                /// Effective asset state of the epic.
                /// </summary>
                internal static class EffectiveAssetState {
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.EffectiveAssetState",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear=true
                        });
                    }

                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.EffectiveAssetState",
                            Clear=true
                        });
                    }
                }

                /// <summary>
                /// Epic status, not-exists and include, with Clear set.
                /// </summary>
                internal static class Status {
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Status",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear=true
                        }); 
                    }

                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Status",
                            Clear=true
                        });
                    }
                }

                /// <summary>
                /// RollupCategory targets "Epic.Category".
                /// </summary>
                internal static class RollupCategory {
                    internal static IFilterModifier NotExists() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Category",
                            Action = ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.NotExists,
                            Clear=true
                        });
                    }

                    internal static IFilterModifier Include() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration {
                            AttributeDefinitionToken = "Epic.Category",
                            Clear=true
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Team room member list filters.
        /// </summary>
        internal static class TeamRoom{
            internal static class MemberList{
                internal static class Filter {
                    #region CheckPolarity
                    /// <summary>
                    /// Same configuration as Common.Member.WorksOn.Clear.Check.Include (Clear =
                    /// true, CheckPolarity = false on "Member.WorksOn"), but the value comes from
                    /// ResolverManager.TeamRoom.Scope instead of
                    /// ResolverManager.Default.Context.Scope.
                    /// </summary>
                    internal static IFilterModifier WorksOn(IFilterMeta filterMeta) {
                        var configuration = new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration
                        {
                            AttributeDefinitionToken = "Member.WorksOn",
                            Clear = true,
                            CheckPolarity = false
                        };

                        // ResolverManager.TeamRoom is used instead of ResolverManager.Default, the
                        // only call here that does not go through Default.
                        return new ElviRa.Web.Filters.Modifiers.CheckQueryFilter(configuration, ResolverManager.TeamRoom.Scope(filterMeta));
                    }

                    #endregion
                    /// <summary>
                    /// Same OwnedWorkitems Exists token as the IterationPlanning and
                    /// IterationTracking Owner filters, reading $Timebox, $Scope, $AssetStates and
                    /// $Team.
                    /// </summary>
                    internal static IFilterModifier Owner() {
                        return new QueryFilterModifier(new ElviRa.Web.Filters.Modifiers.BaseModifier.Configuration()
                                { AttributeDefinitionToken="Member.OwnedWorkitems[Timebox=$Timebox;Scope=$Scope;AssetState!=$AssetStates;Team=$Team]"
                                   , Action=  ElviRa.Web.Filters.Modifiers.BaseModifier.ActionType.Exists
                                });
                    }
                }
            }
        }
    }
}
