/*
 * Registers named filter resolvers for two planning views, an epic breakdown list and a team
 * forecast. Each one is a static factory that takes filter metadata, builds a profile-value
 * resolver configuration and returns it through Inject. In each method the ResolverName attribute
 * string and the configured Name are the same literal, so keep them in step when editing. Most
 * factories only set a name and sometimes a default string. The _Unassigned factories first build
 * their companion resolver, read its current value with LoadCurrentValue and derive their own
 * default from it. The epic breakdown factories hand that decision to IsUnassignedValueExist,
 * while the team forecast factories parse the value into Oid values themselves and look for
 * Oid.Null.
 */
namespace ElviRa.Web.Util.Filters
{
    using System;
    using System.Linq;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Filters.Resolvers;

    internal static partial class ResolverManager
    {

        internal static partial class Planning
        {
            internal static partial class WorkitemPlanning
            {

                internal static partial class EpicBreakdownList
                {

                    internal static partial class Filter
                    {
                        /// <summary>
                        /// Sets no DefaultValue. EpicRootUnassigned builds one of these to read the
                        /// current EpicRoot value, so any change to this configuration also changes
                        /// what that factory computes its default from.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/EpicRoot")]
                        internal static IFilterResolver EpicRoot(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/EpicRoot",
                            }));
                        }
                        
                        /// <summary>
                        /// Depends on EpicRoot being resolvable: its default is derived from
                        /// EpicRoot's current value, not configured as a fixed literal.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/EpicRoot_Unassigned")]
                        internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta)
                        {
                            // The EpicRoot resolver is built here only so LoadCurrentValue can be
                            // called on it, and is then dropped. This happens on every call to
                            // this factory, so the default below reflects the EpicRoot value at
                            // that moment and does not follow later changes.
                            var epicRootValue = EpicRoot(filterMeta).LoadCurrentValue();
                            // DefaultValue is whatever IsUnassignedValueExist returns for the
                            // EpicRoot value paired with ElviRa.Oid.Null.Token. EpicUnassigned
                            // passes the same token, while the Owner and StrategicTheme variants
                            // pass "0" instead.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/EpicRoot_Unassigned",
                                DefaultValue = IsUnassignedValueExist(epicRootValue, ElviRa.Oid.Null.Token)
                            }));
                        }    
                        
                        /// <summary>
                        /// Companion source for StrategicThemeUnassigned; like EpicRoot it has no
                        /// default of its own.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme")]
                        internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme",
                            }));
                        }

                        /// <summary>
                        /// Same pattern as EpicRootUnassigned, but keyed to the strategic theme
                        /// value and a different marker.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme_Unassigned")]
                        internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta)
                        {
                            // Reads StrategicTheme's current value when this factory runs, so the
                            // two resolvers must share the same filterMeta for the default to be
                            // derived from the matching filter.
                            var strategicThemeValue = StrategicTheme(filterMeta).LoadCurrentValue();
                            // The marker handed to IsUnassignedValueExist here is the string "0",
                            // not the Oid null token used by the epic variants. Swapping the two
                            // would change which stored value counts as unassigned.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme_Unassigned",
                                DefaultValue = IsUnassignedValueExist(strategicThemeValue, "0")
                            }));
                        }        

                        /// <summary>
                        /// No default and no _Unassigned companion, unlike EpicRoot, StrategicTheme
                        /// and Owner.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/TaggedWith")]
                        internal static IFilterResolver TaggedWith(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/TaggedWith",
                            }));
                        }                                                   

                        /// <summary>
                        /// Companion source for OwnerUnassigned; it sets no default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner",
                            }));
                        }
                        
                        /// <summary>
                        /// Third instance of the read-then-derive pattern, tied to the Owner
                        /// filter.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner_Unassigned")]
                        internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta)
                        {
                            // The Owner resolver is created only for this read, so the value comes
                            // from whatever Owner currently resolves to for the given filterMeta.
                            var ownerValue = Owner(filterMeta).LoadCurrentValue();
                            // Uses the "0" marker, matching StrategicThemeUnassigned rather than
                            // the epic variants.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner_Unassigned",
                                DefaultValue = IsUnassignedValueExist(ownerValue, "0")
                            }));
                        }
                        
                        /// <summary>
                        /// Derives its default from the Epic filter, through the same
                        /// IsUnassignedValueExist check as EpicRootUnassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic_Unassigned")]
                        internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta)
                        {
                            // Name lookup from here searches this Filter class and then its
                            // enclosing classes. TeamForecast.Filter.Epic further down sits in a
                            // sibling class, so it is not the one called.
                            var epicValue = Epic(filterMeta).LoadCurrentValue();
                            // Uses ElviRa.Oid.Null.Token as the marker, the same as
                            // EpicRootUnassigned.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic_Unassigned",
                                DefaultValue = IsUnassignedValueExist(epicValue, ElviRa.Oid.Null.Token)
                            }));
                        }

                        /// <summary>
                        /// Declared public, unlike most factories here. The enclosing internal
                        /// classes still limit its reach to the assembly.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Category")]
                        public static IFilterResolver Category(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Category",
                            }));
                        }

                        /// <summary>
                        /// The method name and the registered key differ. Lookups by the
                        /// IsSavedViewsMigrated key reach this factory, so renaming the method
                        /// alone leaves the key unchanged.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/IsSavedViewsMigrated")]
                        public static IFilterResolver DurationInterval(IFilterMeta filterMeta)
                        {
                            // The default is the string "false", not a boolean; readers of this
                            // value compare against text.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/IsSavedViewsMigrated",
                                DefaultValue = "false",
                            }));
                        }
                    }

                    
                }

                internal static partial class TeamForecast
                {
                    /// <summary>
                    /// Holds one resolver under a Default key path, apart from Filter. Its
                    /// AssetState has the same default as Filter.AssetState but a different name,
                    /// so the two are separate entries.
                    /// </summary>
                    internal static class Default
                    {
                        /// <summary>
                        /// Ignores filterMeta: it builds a plain ProfileValueResolver instead of
                        /// the pending variant used almost everywhere else in this file.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Default/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta)
                        {
                            // The configuration alone drives this resolver. The only other factory
                            // built the same way is Filter.AssetState.
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Default/AssetState",
                                DefaultValue = "true"
                            }));
                        }
                    }

                    internal static partial class Filter
                    {
                        /// <summary>
                        /// Default is the string "1". AllowReset is not set here, unlike the period
                        /// and display options that follow.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/IntervalsPerPeriod")]
                        internal static IFilterResolver IntervalsPerPeriod(IFilterMeta filterMeta)
                        {
                            // Keeps the pending resolver without reset permission; compare
                            // ColumnInterval, which adds AllowReset.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/IntervalsPerPeriod",
                                DefaultValue = "1"
                            }));
                        }
                        
                        /// <summary>
                        /// Default column grouping is the literal "Quarter", and AllowReset is true
                        /// for it.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/ColumnInterval")]
                        internal static IFilterResolver ColumnInterval(IFilterMeta filterMeta)
                        {
                            // AllowReset = true is set on every forecast option from here through
                            // UseTeamCapacityAs. The selection filters after that leave it unset.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/ColumnInterval",
                                DefaultValue = "Quarter",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default is the string "0"; parse it as text before doing any arithmetic
                        /// with it.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/PreviousPeriod")]
                        internal static IFilterResolver PreviousPeriod(IFilterMeta filterMeta)
                        {
                            // Paired with FuturePeriod. Both default to numeric strings and both
                            // allow reset.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/PreviousPeriod",
                                DefaultValue = "0",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default is the string "3", stored as text like PreviousPeriod.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/FuturePeriod")]
                        internal static IFilterResolver FuturePeriod(IFilterMeta filterMeta)
                        {
                            // Shares the reset behaviour of the other period options.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/FuturePeriod",
                                DefaultValue = "3",
                                AllowReset = true
                            }));
                        }
                        
                        /// <summary>
                        /// The only factory here whose default is computed rather than a literal.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/StartDate")]
                        internal static IFilterResolver StartDate(IFilterMeta filterMeta)
                        {
                            // FirstDayOfThisYear runs each time this factory is called, so the
                            // default depends on the date at that call rather than being fixed.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/StartDate",
                                DefaultValue = FirstDayOfThisYear(),
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default is the string "true", with reset allowed.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityByDefault")]
                        internal static IFilterResolver ShowCapacityByDefault(IFilterMeta filterMeta)
                        {
                            // Same shape as the other boolean display options, differing only in
                            // default value and name.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityByDefault",
                                DefaultValue = "true",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default is the string "false"; it and ShowCapacityByDefault are
                        /// independent entries.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityAsPercentage")]
                        internal static IFilterResolver ShowCapacityAsPercentage(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityAsPercentage",
                                DefaultValue = "false",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Another text boolean defaulting to "false", with reset allowed.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/HideDecimalPlaces")]
                        internal static IFilterResolver HideDecimalPlaces(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/HideDecimalPlaces",
                                DefaultValue = "false",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default is the literal "swag", compared as text, so changing the
                        /// spelling changes which value is treated as default.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/UseTeamCapacityAs")]
                        internal static IFilterResolver UseTeamCapacityAs(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/UseTeamCapacityAs",
                                DefaultValue = "swag",
                                AllowReset = true
                            }));
                        }

                        /// <summary>
                        /// Default "-". Category has no _Unassigned companion in this class.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Category")]
                        internal static IFilterResolver Category(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Category",
                                DefaultValue = "-",
                            }));
                        }

                        /// <summary>
                        /// Same "-" default as the other selection filters.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Status",
                                DefaultValue = "-",
                            }));
                        }

                        /// <summary>
                        /// Uses the "-" default; no derived companion reads it here.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Team",
                                DefaultValue = "-",
                            }));
                        }        

                        /// <summary>
                        /// A separate entry from Team, also defaulting to "-".
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/TargetTeam")]
                        internal static IFilterResolver TargetTeam(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/TargetTeam",
                                DefaultValue = "-",
                            }));
                        }

                        /// <summary>
                        /// Its "-" default is the exact string EpicUnassigned tests for before
                        /// parsing. Changing it here without changing that test would send the
                        /// default straight into Coerce.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Epic",
                                DefaultValue = "-",
                            }));
                        }
                        
                        /// <summary>
                        /// Derives its default from the Epic selection, parsing the value here
                        /// instead of calling IsUnassignedValueExist.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Epic_Unassigned")]
                        internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta)
                        {
                            // Reads Epic's current value at the time this factory runs.
                            var epicValue = Epic(filterMeta).LoadCurrentValue();
                            // A value of "-" short-circuits to null and skips Coerce entirely.
                            // Otherwise the value is coerced to an Oid collection and explicitly
                            // cast, so a non-array result would throw, and a null result becomes
                            // null.
                            var epicValues = epicValue != "-" ? (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, epicValue) : null;
                            // Contains here is the LINQ extension. Traced: "-" gives null and
                            // false, while a parsed array holding Oid.Null gives true; an empty
                            // array also gives false.
                            var defaultValue = epicValues != null && epicValues.Contains(Oid.Null);
                            // A match emits the literal "NULL", while Owner and StrategicTheme
                            // emit "0". A non-match keeps "-", so it equals the companion's own
                            // default.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Epic_Unassigned",
                                DefaultValue = defaultValue ? "NULL" : "-"
                            }));
                        }

                        /// <summary>
                        /// Companion source for EpicRootUnassigned, defaulting to "-".
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot")]
                        internal static IFilterResolver EpicRoot(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot",
                                DefaultValue = "-",
                            }));
                        }

                        /// <summary>
                        /// Mirrors EpicUnassigned but reads the EpicRoot selection.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot_Unassigned")]
                        internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta)
                        {
                            // The EpicRoot resolver is built only to call LoadCurrentValue on it.
                            var epicRootValue = EpicRoot(filterMeta).LoadCurrentValue();
                            // The "-" check guards Coerce exactly as in EpicUnassigned; the parsed
                            // array is only used for the null test below.
                            var epicValues = epicRootValue != "-" ? (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, epicRootValue) : null;
                            // True only when parsing succeeded and the array includes Oid.Null;
                            // both "-" and a null coercion result yield false.
                            var defaultValue = epicValues != null && epicValues.Contains(Oid.Null);
                            // Emits "NULL" on a match and "-" otherwise, the same pair as
                            // EpicUnassigned.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot_Unassigned",
                                DefaultValue = defaultValue ? "NULL" : "-"
                            }));
                        }

                        /// <summary>
                        /// Its "-" default is what OwnerUnassigned tests before parsing.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Owner",
                                DefaultValue = "-",
                            }));
                        }
                        
                        /// <summary>
                        /// Same parse-and-test steps as the epic variants, with a different output
                        /// marker.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/Owner_Unassigned")]
                        internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta)
                        {
                            // Reads the Owner selection once per factory call.
                            var ownerValue = Owner(filterMeta).LoadCurrentValue();
                            // "-" bypasses parsing; any other value must coerce to an Oid array.
                            var owners = ownerValue != "-" ? (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, ownerValue) : null;
                            // Example: an owner list containing Oid.Null sets this to true, giving
                            // a default of "0".
                            var defaultValue = owners != null && owners.Contains(Oid.Null);
                            // Uses "0", not "NULL", for the matched case; this is the value stored
                            // for this key.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/Owner_Unassigned",
                                DefaultValue = defaultValue ? "0" : "-"
                            }));
                        }
                        
                        /// <summary>
                        /// Its "-" default is tested by StrategicThemeUnassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme")]
                        internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta)
                        {
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme",
                                DefaultValue = "-",
                            }));
                        }

                        /// <summary>
                        /// Last of the derived defaults; same steps as OwnerUnassigned.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme_Unassigned")]
                        internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta)
                        {
                            // The StrategicTheme resolver is built only for this read.
                            var strategicThemeValue = StrategicTheme(filterMeta).LoadCurrentValue();
                            // Same "-" guard before Coerce; any other value is cast to Oid[].
                            var themes = strategicThemeValue != "-" ? (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, strategicThemeValue) : null;
                            // False when the value was "-", when coercion gave null, or when no
                            // element equals Oid.Null.
                            var defaultValue = themes != null && themes.Contains(Oid.Null);
                            // Emits "0" on a match, matching OwnerUnassigned.
                            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme_Unassigned",
                                DefaultValue = defaultValue ? "0" : "-"
                            }));
                        }

                        /// <summary>
                        /// Like Default.AssetState it ignores filterMeta and uses a plain
                        /// ProfileValueResolver.
                        /// </summary>
                        [ResolverName("Planning/WorkitemPlanning/TeamForecast/Filter/AssetState")]
                        internal static IFilterResolver AssetState(IFilterMeta filterMeta)
                        {
                            // Same default "true" as Default.AssetState, but under its own Filter
                            // key name.
                            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/WorkitemPlanning/TeamForecast/Filter/AssetState",
                                DefaultValue = "true"
                            }));
                        }
                    }
                }
            }
        }        
    }
}
