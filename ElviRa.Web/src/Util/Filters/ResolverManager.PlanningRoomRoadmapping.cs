/*
 * Builds the filter resolvers for the planning room's roadmapping view and request board. Each
 * factory takes an IFilterMeta and returns an IFilterResolver. Most factories pair a name with a
 * default string and then read the value from one of two places: the
 * "PlanningRoom/Roadmapping/Filter" config section, through PendingConfigValueResolver, or the
 * profile, through a ProfileValueResolver configuration. The result is passed through Inject.
 * Category, Owner and RequestBoard.Scope give CascadeResolver an ordered list of creator
 * functions, and the panel-backed creators read the panel named by filterMeta.Context from
 * IPlanningRoomService via the Locator. The _Unassigned factories first build a sibling filter and
 * load its current value while they run, deriving their own default from it.
 */
using System;

using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class PlanningRoom
        {
            internal static partial class Roadmapping
            {
                /// <summary>
                /// Supplies the panel's own epic category as the second source in Filter.Category's
                /// cascade. It is private to Roadmapping, but the nested Filter class can still use
                /// it. The PanelResolver it builds is returned directly; Category is what wraps the
                /// cascade in Inject.
                /// </summary>
                static IFilterResolver PanelEpicCategory(IFilterMeta filterMeta)
                {
                    // FilterKey holds the same "EpicType" string that FetchEpicCategory looks up
                    // in the panel's FilterBag, so keep the two equal when renaming either one.
                    var configuration = new PanelResolver.Configuration
                    {
                        Name = "PlanningRoom/Roadmapping/PanelEpicCategory",
                        MimicChanged = true,
                        FilterKey = "EpicType"
                    };

                    // The local function is passed as a delegate. The Locator and service calls
                    // inside it therefore run whenever PanelResolver invokes it, not while this
                    // configuration is being built.
                    return new PanelResolver(FetchEpicCategory, configuration);

                    // Captures filterMeta from the enclosing factory, so each PanelResolver reads
                    // the panel belonging to the filterMeta it was created for.
                    string FetchEpicCategory()
                    {
                        // The room is resolved on each call, so its OidToken is whatever IRoom the
                        // Locator returns at fetch time.
                        IRoom constraints = Locator.Resolve<IRoom>();
                        var panelService = Locator.Resolve<IPlanningRoomService>();
                        // Guid.Parse throws ArgumentNullException for a null Context and
                        // FormatException for one that is not a GUID, so this source only works
                        // when filterMeta.Context carries a panel id.
                        var panelInstance = panelService.GetPanel(constraints.OidToken, Guid.Parse(filterMeta.Context));
                        // Example: if the panel's FilterBag maps EpicType to some category string,
                        // that string is returned. If the bag has no EpicType key, TryGetValue
                        // fails and the fetch returns null.
                        return panelInstance.PanelConfig.FilterBag.TryGetValue("EpicType", out var epicCategory) ? epicCategory : null;
                    }
                }

                /// <summary>
                /// Holds the roadmapping default resolvers; its only member matches
                /// RequestBoard.Default.AssetState apart from the name string.
                /// </summary>
                internal static class Default
                {
                    /// <summary>
                    /// Built from the configuration alone, without filterMeta, as a plain
                    /// ProfileValueResolver with the string default "true".
                    /// </summary>
                    [ResolverName("PlanningRoom/Roadmapping/Default/AssetState")]
                    internal static IFilterResolver AssetState(IFilterMeta filterMeta)
                    {
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Default/AssetState",
                            DefaultValue = "true"
                        };

                        return Inject(new ProfileValueResolver(configuration));
                    }
                }

                /// <summary>
                /// Every ResolverName in this class begins with "PlanningRoom/Roadmapping/Filter/",
                /// and every config-backed factory here reads that same section using the trailing
                /// part of the name as its key.
                /// </summary>
                internal static class Filter
                {
                    [ResolverName("PlanningRoom/Roadmapping/Filter/NamedRoadmap")]
                    internal static IFilterResolver NamedRoadmap(IFilterMeta filterMeta)
                    {
                        // Arguments are, in order: filterMeta, the config section, the key within
                        // it, and the default string used when no value is stored. Twelve
                        // config-backed factories in this class share the "-" default.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "NamedRoadmap", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Category")]
                    internal static IFilterResolver Category(IFilterMeta filterMeta)
                    {
                        // Category gives the cascade UserCategory first (config key Category,
                        // default "-") and then PanelEpicCategory (the panel's FilterBag entry).
                        // The creators reach CascadeResolver in this array order, so swapping them
                        // changes which source it receives first.
                        var configuration = new CascadeResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/Category",
                            ResolverCreators = new Func<IFilterMeta, IFilterResolver>[]
                            {
                                UserCategory, PanelEpicCategory
                            }
                        };

                        return Inject(new CascadeResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Has no ResolverName attribute of its own; the Category key it reads is
                    /// reached through Category's cascade.
                    /// </summary>
                    static IFilterResolver UserCategory(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "Category", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ColorBy")]
                    internal static IFilterResolver ColorBy(IFilterMeta filterMeta)
                    {
                        // Unlike the "-" filters, ColorBy falls back to the concrete value
                        // "Epic.Category".
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "ColorBy", "Epic.Category"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/View")]
                    internal static IFilterResolver View(IFilterMeta filterMeta)
                    {
                        // View falls back to "board" when nothing is stored.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "View", "board"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Status")]
                    internal static IFilterResolver Status(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "Status", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Team")]
                    internal static IFilterResolver Team(IFilterMeta filterMeta)
                    {
                        // Team and TargetTeam read separate keys in the same section, so storing
                        // one leaves the other at "-".
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "Team", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/TargetTeam")]
                    internal static IFilterResolver TargetTeam(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "TargetTeam", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/GroupBy")]
                    internal static IFilterResolver GroupBy(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "GroupBy", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Epic")]
                    internal static IFilterResolver Epic(IFilterMeta filterMeta)
                    {
                        // Epic is also called from EpicUnassigned, so changing its key or default
                        // also changes what that filter derives.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "Epic", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Epic_Unassigned")]
                    internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta)
                    {
                        // A fresh Epic resolver is created only to read its current value; it is
                        // neither returned nor kept.
                        var epicFilter = Epic(filterMeta);
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/Epic_Unassigned",
                            DefaultValue = IsUnassignedValueExist(epicFilter.LoadCurrentValue(),
                                Oid.Null.Token)
                        };

                        // Takes filterMeta through PendingProfileValueResolver, unlike
                        // Default.AssetState, whose profile resolver gets the configuration only.
                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/EpicRoot")]
                    internal static IFilterResolver EpicRoot(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "EpicRoot", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/EpicRoot_Unassigned")]
                    internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta)
                    {
                        // Follows the EpicUnassigned pattern, reading EpicRoot's current value
                        // with the same Oid.Null.Token second argument.
                        var epicRootFilter = EpicRoot(filterMeta);
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/EpicRoot_Unassigned",
                            DefaultValue = IsUnassignedValueExist(epicRootFilter.LoadCurrentValue(),
                                Oid.Null.Token)
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Owner")]
                    internal static IFilterResolver Owner(IFilterMeta filterMeta)
                    {
                        // Owner gives the cascade PanelOwner (config key Owner, default "-") first
                        // and SelectedParticipant second.
                        var configuration = new CascadeResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/Owner",
                            ResolverCreators = new Func<IFilterMeta, IFilterResolver>[]
                            {
                                PanelOwner,
                                SelectedParticipant
                            }
                        };

                        return Inject(new CascadeResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Private and unattributed, so it is used only as the first creator in Owner's
                    /// cascade.
                    /// </summary>
                    static IFilterResolver PanelOwner(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "Owner", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/Owner_Unassigned")]
                    internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta)
                    {
                        // Loads the current value of the whole Owner cascade rather than
                        // PanelOwner alone, so the derived default depends on whichever value that
                        // cascade produces.
                        var ownerFilter = Owner(filterMeta);
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/Owner_Unassigned",
                            DefaultValue = IsUnassignedValueExist(ownerFilter.LoadCurrentValue(), "0")
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Declared public, as are ColumnInterval and IntervalsPerPeriod. Because the
                    /// enclosing classes are internal, these methods are still only reachable
                    /// inside the assembly.
                    /// </summary>
                    [ResolverName("PlanningRoom/Roadmapping/Filter/StrategicTheme")]
                    public static IFilterResolver StrategicTheme(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "StrategicTheme", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/StrategicTheme_Unassigned")]
                    internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta)
                    {
                        var strategicThemeFilter = StrategicTheme(filterMeta);
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/StrategicTheme_Unassigned",
                            DefaultValue = IsUnassignedValueExist(strategicThemeFilter.LoadCurrentValue(), "0")
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel")]
                    internal static IFilterResolver StrategicThemesLevel(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "StrategicThemesLevel", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel_Unassigned")]
                    internal static IFilterResolver StrategicThemesLevelUnassigned(IFilterMeta filterMeta)
                    {
                        // The variable is named strategicThemeFilter but holds the
                        // StrategicThemesLevel resolver, so this default follows the level
                        // filter's current value, not StrategicTheme's.
                        var strategicThemeFilter = StrategicThemesLevel(filterMeta);
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/StrategicThemesLevel_Unassigned",
                            DefaultValue = IsUnassignedValueExist(strategicThemeFilter.LoadCurrentValue(), "0")
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ShowClosed")]
                    internal static IFilterResolver ShowClosed(IFilterMeta filterMeta)
                    {
                        // Flag-like filters such as ShowClosed and TrackedOnly hold the strings
                        // "false" or "true", because every default passed to these resolvers is a
                        // string.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "ShowClosed", "false"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/TrackedOnly")]
                    internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "TrackedOnly", "false"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/EffectiveAssetState")]
                    internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                    {
                        // EffectiveAssetState is a config-backed filter with default "-", separate
                        // from the profile-backed Default.AssetState above.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "EffectiveAssetState", "-"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ColumnInterval")]
                    public static IFilterResolver ColumnInterval(IFilterMeta filterMeta)
                    {
                        // With nothing stored, these four settings default to ColumnInterval
                        // "Quarter", IntervalsPerPeriod "1", PreviousPeriod "0" and FuturePeriod
                        // "3". All four are kept as strings, not numbers or enums.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "ColumnInterval", "Quarter"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/IntervalsPerPeriod")]
                    public static IFilterResolver IntervalsPerPeriod(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "IntervalsPerPeriod", "1"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/PreviousPeriod")]
                    internal static IFilterResolver PreviousPeriod(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "PreviousPeriod", "0"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/FuturePeriod")]
                    internal static IFilterResolver FuturePeriod(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "FuturePeriod", "3"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/StartDate")]
                    internal static IFilterResolver StartDate(IFilterMeta filterMeta)
                    {
                        // FirstDayOfThisYear() is called each time this factory runs, so the
                        // default is recomputed for every resolver built rather than fixed once.
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "StartDate", FirstDayOfThisYear()));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ShowParentMilestones")]
                    internal static IFilterResolver ShowParentMilestones(IFilterMeta filterMeta)
                    {
                        // Unlike ShowMilestones further down, which reads the config section, this
                        // flag is a profile value with the default "true".
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/ShowParentMilestones",
                            DefaultValue = "true"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ShowMilestonesByType")]
                    internal static IFilterResolver ShowMilestonesByType(IFilterMeta filterMeta)
                    {
                        // A profile value whose default is "-", the same placeholder many
                        // config-backed filters use.
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/ShowMilestonesByType",
                            DefaultValue = "-"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/StaticView")]
                    internal static IFilterResolver StaticView(IFilterMeta filterMeta)
                    {
                        // StaticView and PinVelocityGraph are config-backed flags that both
                        // default to "false".
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "StaticView", "false"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/PinVelocityGraph")]
                    internal static IFilterResolver PinVelocityGraph(IFilterMeta filterMeta)
                    {
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "PinVelocityGraph", "false"));
                    }
                    
                    [ResolverName("PlanningRoom/Roadmapping/Filter/ShowMilestones")]
                    internal static IFilterResolver ShowMilestones(IFilterMeta filterMeta)
                    {
                        // Config-backed counterpart to the profile-backed ShowParentMilestones,
                        // also defaulting to "true".
                        return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/Roadmapping/Filter", "ShowMilestones", "true"));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/ShowRollupSwag")]
                    internal static IFilterResolver ShowRollupSwag(IFilterMeta filterMeta)
                    {
                        // Profile-backed with default "true", built the same way as
                        // ShowParentMilestones.
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/ShowRollupSwag",
                            DefaultValue = "true"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Filter/HideEmptyRows")]
                    internal static IFilterResolver HideEmptyRows(IFilterMeta filterMeta)
                    {
                        // HideEmptyRows is the only configuration in this file that sets
                        // AllowReset; every other profile configuration here leaves it unset.
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Filter/HideEmptyRows",
                            DefaultValue = "true",
                            AllowReset = true
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                }

                /// <summary>
                /// Profile-backed layout state for the roadmap. CollapsedRows and CollapsedColumns
                /// are the only configurations in this file that set no DefaultValue.
                /// </summary>
                internal static class Resize
                {
                    [ResolverName("PlanningRoom/Roadmapping/Resize/CollapsedRows")]
                    internal static IFilterResolver CollpasedRows(IFilterMeta filterMeta)
                    {
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Resize/CollapsedRows"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Resize/CollapsedColumns")]
                    internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta)
                    {
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Resize/CollapsedColumns"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("PlanningRoom/Roadmapping/Resize/EnableExpandCollapse")]
                    internal static IFilterResolver EnableExpandCollapse(IFilterMeta filterMeta)
                    {
                        // EnableExpandCollapse defaults to "true", unlike its two siblings, which
                        // have no default.
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/Roadmapping/Resize/EnableExpandCollapse",
                            DefaultValue = "true"
                        };

                        return Inject(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                }
            }

            internal static partial class RequestBoard
            {
                /// <summary>
                /// Gives the cascade PanelScope first and then the enclosing PlanningRoom class's
                /// Scope creator. Neither Scope nor PanelScope carries a ResolverName attribute.
                /// </summary>
                internal static IFilterResolver Scope(IFilterMeta filterMeta)
                {
                    var configuration = new CascadeResolver.Configuration
                    {
                        Name = "PlanningRoom/RequestBoard/Scope",
                        ResolverCreators = new Func<IFilterMeta, IFilterResolver>[]
                        {
                            PanelScope,
                            PlanningRoom.Scope
                        }
                    };

                    return Inject(new CascadeResolver(filterMeta, configuration));
                }

                static IFilterResolver PanelScope(IFilterMeta filterMeta)
                {
                    // FilterPanelResolver takes the configuration first and the fetch delegate
                    // second, the reverse of PanelResolver's argument order in PanelEpicCategory.
                    var configuration = new FilterPanelResolver.Configuration
                    {
                        Name = "PlanningRoom/RequestBoard/PanelScope"
                    };

                    return new FilterPanelResolver(configuration, FetchScope);

                    // Reads the panel twice, once for its perspective and once for
                    // PanelConfig.isSingleLevel, parsing filterMeta.Context each time. A Context
                    // that is not a GUID throws before any query runs.
                    string FetchScope()
                    {
                        var planningRoomService = Locator.Resolve<IPlanningRoomService>();

                        var constraints = Locator.Resolve<IRoom>();
                        var scopeContextResolver = Locator.Resolve<IScopeContextResolver>();
                        var perspective = planningRoomService.PanelPerspective(constraints.OidToken, Guid.Parse(filterMeta.Context));
                        var isSingleLevel = planningRoomService.GetPanel(constraints.OidToken, Guid.Parse(filterMeta.Context)).PanelConfig.isSingleLevel;
                        // The asset query is shaped by both the perspective and the single-level
                        // flag. Its result is converted to an Oid collection, and that
                        // collection's Token string is what the fetch returns.
                        return scopeContextResolver.QueryScopeContextAssets(perspective, isSingleLevel).AsOidCollection().Token;
                    }
                }

                internal static class Default
                {
                    /// <summary>
                    /// Same shape as the roadmapping Default.AssetState: a plain
                    /// ProfileValueResolver built without filterMeta, defaulting to "true".
                    /// </summary>
                    [ResolverName("PlanningRoom/RequestBoard/Default/AssetState")]
                    internal static IFilterResolver AssetState(IFilterMeta filterMeta)
                    {
                        var configuration = new ProfileValueResolver.Configuration
                        {
                            Name = "PlanningRoom/RequestBoard/Default/AssetState",
                            DefaultValue = "true"
                        };

                        return Inject(new ProfileValueResolver(configuration));
                    }
                }
            }
        }
    }
}
