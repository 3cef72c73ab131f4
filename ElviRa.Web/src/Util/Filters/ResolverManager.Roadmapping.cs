/*
 * Defines the named filter resolvers for the team forecast and roadmapping planning views. Each
 * method builds a ProfileValueResolver.Configuration whose Name repeats the path in its
 * ResolverName attribute, sets an optional default, wraps the configuration in a resolver and
 * returns whatever Inject gives back for it. All but one method wrap it in a
 * PendingProfileValueResolver that also receives filterMeta; Roadmapping.Default.AssetState builds
 * a plain ProfileValueResolver from the configuration alone. Six *_Unassigned methods do not use a
 * fixed default. Each first calls its sibling method, reads that resolver's current value with
 * LoadCurrentValue, and derives its own default from it. So the sibling setting is read while the
 * dependent resolver is being built. The nested static partial classes only group the methods by
 * path, and they share no state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Model;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        internal static partial class Planning {
            internal static partial class WorkitemPlanning {
                internal static partial class TeamForecast {
                    internal static partial class Filter {
                        /// <summary>
                        /// Sets the pattern that the rest of this class repeats: the Name equals
                        /// the attribute path, the default is plain text, and the pending resolver
                        /// gets both filterMeta and the configuration. The default here is the
                        /// string "false", not a bool, as with the other literal defaults in this
                        /// file.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/ShowClosed",
                                DefaultValue = @"false"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Defaults to the literal "-". This is the same text that
                        /// StrategicThemesLevelUnassigned below tests for before it tries to coerce
                        /// a value.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/EffectiveAssetState",
                                DefaultValue = @"-"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Like ShowClosed, the default is the text "false". Any code that reads
                        /// this value gets a string to interpret.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/TrackedOnly")]
                        internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/TrackedOnly",
                                DefaultValue = @"false"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// StrategicThemesLevelUnassigned reads the current value of the resolver
                        /// built here and compares it against "-". So this default and that
                        /// comparison use the same text.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel")]
                        internal static IFilterResolver StrategicThemesLevel(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel",
                                DefaultValue = @"-"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Unlike its siblings, the default here is computed afresh each time the
                        /// method runs. It comes from the current strategic themes level value and
                        /// is not a fixed literal.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel_Unassigned")]
                        internal static IFilterResolver StrategicThemesLevelUnassigned(IFilterMeta filterMeta) {
                            // Builds a second resolver for the level setting through
                            // StrategicThemesLevel and reads its value at once. The default below
                            // therefore reflects the level value at the moment this resolver is
                            // created.
                            var strategicThemesLevel = StrategicThemesLevel(filterMeta).LoadCurrentValue();
                            // The && short-circuits. When the level text is exactly "-", no
                            // coercion runs and unassigned is false. Otherwise the text is coerced
                            // with CoerceType.OidCollection, cast to Oid[], and searched for
                            // Oid.Null. If the coerced array holds Oid.Null, unassigned is true.
                            // The explicit cast throws InvalidCastException if Coerce returns
                            // anything other than an Oid[].
                            var unassigned = strategicThemesLevel != @"-" && ((Oid[]) Helper.Coerce(Helper.CoerceType.OidCollection, null, strategicThemesLevel)).Contains(Oid.Null);

                            // The default becomes "0" when Oid.Null was found in the level
                            // selection, and "-" otherwise. For example, a level value of "-"
                            // leads to a default of "-".
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/StrategicThemesLevel_Unassigned",
                                DefaultValue = unassigned ? @"0" : @"-"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Defaults to "Epic.Category". It also sets AllowReset to true, and this
                        /// is the only configuration in the file that sets that flag. The
                        /// roadmapping ColorBy below has the same default but leaves AllowReset
                        /// unset.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Filter/ColorBy")]
                        internal static IFilterResolver ColorBy(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Filter/ColorBy",
                                DefaultValue = @"Epic.Category",
                                AllowReset = true
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }

                    /// <summary>
                    /// Groups the team forecast settings for collapsed rows and collapsed columns.
                    /// Both default to "-" and resolve through the same pending-profile pattern as
                    /// the filter settings.
                    /// </summary>
                    internal static class Resize
                    {
                        /// <summary>
                        /// The attribute and the Name both spell the path with CollapsedRows,
                        /// whatever the method itself is called. The default is "-", matching
                        /// CollapsedColumns.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedRows")]
                        internal static IFilterResolver CollpasedRows(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedRows",
                                DefaultValue = @"-"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName(@"Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedColumns")]
                        internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedColumns",
                                DefaultValue = @"-"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }

                internal static partial class Roadmapping {
                    /// <summary>
                    /// Holds the one resolver in the file that is built without filterMeta. The
                    /// parameter is accepted here so the signature matches the others, but it is
                    /// not passed on.
                    /// </summary>
                    internal static class Default {
                        /// <summary>
                        /// Builds a plain ProfileValueResolver from the configuration alone and
                        /// gives it the text default "true". Every other method here uses
                        /// PendingProfileValueResolver instead.
                        /// </summary>
                        [ResolverName(@"Planning/WorkitemPlanning/Roadmapping/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = @"Planning/WorkitemPlanning/Roadmapping/Default/AssetState",
                                DefaultValue = @"true"
                            };
                            return Inject(new ProfileValueResolver(config));
                        }
                    }

                    internal static partial class Filter {
                        /// <summary>
                        /// Sets no DefaultValue, so the value stays at whatever the Configuration
                        /// type starts with. The same holds for Category, Status, Team, TargetTeam,
                        /// GroupBy, Epic, EpicRoot, Owner, StrategicTheme, StrategicThemesLevel and
                        /// EffectiveAssetState in this class.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/NamedRoadmap")]
                        internal static IFilterResolver NamedRoadmap(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/NamedRoadmap",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Category")]
                        internal static IFilterResolver Category(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Category",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Shares the "Epic.Category" default with the team forecast ColorBy but
                        /// does not set AllowReset. Any behaviour tied to that flag therefore
                        /// differs between the two views.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy")]
                        internal static IFilterResolver ColorBy(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy",
                                DefaultValue = "Epic.Category"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// The default is the text "1", not an int. Any code that reads it must
                        /// parse the string.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/IntervalsPerPeriod")]
                        internal static IFilterResolver IntervalsPerPeriod(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/IntervalsPerPeriod",
                                DefaultValue = "1"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Defaults to the text "Quarter". The value is stored and returned as a
                        /// string.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ColumnInterval")]
                        internal static IFilterResolver ColumnInterval(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ColumnInterval",
                                DefaultValue = "Quarter"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// PreviousPeriod and FuturePeriod below default to the texts "0" and "3".
                        /// Both are kept as strings like every other literal default here.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/PreviousPeriod")]
                        internal static IFilterResolver PreviousPeriod(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/PreviousPeriod",
                                DefaultValue = "0"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/FuturePeriod")]
                        internal static IFilterResolver FuturePeriod(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/FuturePeriod",
                                DefaultValue = "3"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// DefaultValue comes from a call to FirstDayOfThisYear, made each time
                        /// this method runs. Unlike the literal defaults, it is re-evaluated for
                        /// every resolver built here instead of being fixed text.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StartDate")]
                        internal static IFilterResolver StartDate(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StartDate",
                                DefaultValue = FirstDayOfThisYear()
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Defaults to the text "board". It is the only view-style setting in this
                        /// class.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/View")]
                        internal static IFilterResolver View(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/View",
                                DefaultValue = "board"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Status"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Team"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/TargetTeam")]
                        internal static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/TargetTeam"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/GroupBy")]
                        internal static IFilterResolver GroupBy(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/GroupBy"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Epic"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Reads the Epic setting's current value through a fresh Epic resolver. It
                        /// then passes that value, together with Oid.Null.Token, to
                        /// IsUnassignedValueExist, and the result becomes this resolver's default.
                        /// The default therefore follows the Epic selection at build time, not a
                        /// fixed value.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Epic_Unassigned")]
                        internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
                            var val = Epic(filterMeta).LoadCurrentValue();
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Epic_Unassigned",
                                DefaultValue = IsUnassignedValueExist(val, Oid.Null.Token)
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot")]
                        internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Works the same way as EpicUnassigned, but reads EpicRoot and also uses
                        /// Oid.Null.Token as the marker passed to IsUnassignedValueExist.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot_Unassigned")]
                        internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
                            var val = EpicRoot(filterMeta).LoadCurrentValue();
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot_Unassigned",
                                DefaultValue = IsUnassignedValueExist(val, Oid.Null.Token)
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Owner"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Reads Owner's current value and passes the text "0" as the marker, not
                        /// Oid.Null.Token. So the owner pair checks for a different token than the
                        /// epic pair.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/Owner_Unassigned")]
                        internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
                            var val = Owner(filterMeta).LoadCurrentValue();
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/Owner_Unassigned",
                                DefaultValue = IsUnassignedValueExist(val, "0")
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme")]
                        internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Follows the Owner pattern. It reads StrategicTheme's current value and
                        /// passes "0" as the marker to IsUnassignedValueExist.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme_Unassigned")]
                        internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
                            var val = StrategicTheme(filterMeta).LoadCurrentValue();
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme_Unassigned",
                                DefaultValue = IsUnassignedValueExist(val, "0")
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel")]
                        internal static IFilterResolver StrategicThemesLevel(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Uses the shared helper with "0". The team forecast method of the same
                        /// name instead coerces the value to Oid[] and tests for Oid.Null inline,
                        /// then picks "0" or "-". So the two views reach their unassigned defaults
                        /// by different routes.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel_Unassigned")]
                        internal static IFilterResolver StrategicThemesLevelUnassigned(IFilterMeta filterMeta) {
                            var val = StrategicThemesLevel(filterMeta).LoadCurrentValue();
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel_Unassigned",
                                DefaultValue = IsUnassignedValueExist(val, "0")
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Like TrackedOnly below, this defaults to the text "false". That matches
                        /// the team forecast ShowClosed and TrackedOnly.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowClosed")]
                        internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/ShowClosed",
                                DefaultValue = "false"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/TrackedOnly")]
                        internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/TrackedOnly",
                                DefaultValue = "false"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }

                        /// <summary>
                        /// Sets no DefaultValue. The team forecast EffectiveAssetState uses "-", so
                        /// the two views start this setting from different defaults.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/Roadmapping/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                            var config = new ProfileValueResolver.Configuration {
                                Name = "Planning/WorkitemPlanning/Roadmapping/Filter/EffectiveAssetState"
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, config));
                        }
                    }
                }
            }
        }
    }
}
