/*
 * Registers named filter resolvers for the team room lists and the dependency board. Each one is a
 * static factory method whose ResolverName attribute string is also used as the configuration
 * Name. Every factory builds a ProfileValueResolver.Configuration and wraps it in a
 * ProfileValueResolver or a PendingProfileValueResolver; only the pending kind also receives the
 * IFilterMeta. It then returns whatever Inject gives back. The four _Unassigned factories first
 * call their sibling factory and read its current value, so they depend on that sibling within the
 * same call.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ResolverManager {

		internal static partial class TeamRoom {
			internal static partial class RetrospectivesList {
				internal static partial class Filter {
					/// <summary>
					/// The Name in the configuration repeats the attribute string exactly, as in
					/// every factory here, so renaming one without the other makes the two differ.
					/// </summary>
					[ResolverName("TeamRoom/RetrospectivesList/Filter/Team")]
					internal static IFilterResolver Team(IFilterMeta filterMeta) {
						// This is the only factory here that sets AllowReset, and it sets it to
						// false. It also builds the plain ProfileValueResolver from the
						// configuration alone.
						var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/RetrospectivesList/Filter/Team", AllowReset = false};
						return Inject(new ProfileValueResolver(cfg));
					}
				}
			}

			/// <summary>
			/// Not declared partial, unlike RetrospectivesList, so the capacity list resolvers must
			/// all be declared in this block.
			/// </summary>
			internal static class CapacityList {
				internal static class Filter {
					[ResolverName("TeamRoom/CapacityList/Filter/MemberGroup")]
					internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
						// DefaultValue is left unset here, while ShowAll below supplies one.
						var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CapacityList/Filter/MemberGroup"};
						return Inject(new PendingProfileValueResolver(filterMeta, cfg));
					}

					[ResolverName("TeamRoom/CapacityList/Filter/ShowAll")]
					internal static IFilterResolver ShowAll(IFilterMeta filterMeta) {
						// The default is the text "false", not a bool; every default in this file
						// is written as a string.
						var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CapacityList/Filter/ShowAll", DefaultValue = "false"};
						return Inject(new PendingProfileValueResolver(filterMeta, cfg));
					}
				}
			}

			/// <summary>
			/// The open and closed item lists mirror each other: both have Owner, Status and
			/// AssetType filters plus a SubQuery AssetType filter. Only the open list adds a Closed
			/// filter.
			/// </summary>
			internal static class CloseIteration {
				internal static class OpenItemsList {
					internal static class Filter {
						[ResolverName("TeamRoom/CloseIteration/OpenItemsList/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/OpenItemsList/Filter/Owner"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/CloseIteration/OpenItemsList/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/OpenItemsList/Filter/Status"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/CloseIteration/OpenItemsList/Filter/Closed")]
						internal static IFilterResolver Closed(IFilterMeta filterMeta) {
							// Closed starts from "false" when no other value applies.
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/OpenItemsList/Filter/Closed", DefaultValue = "false"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/CloseIteration/OpenItemsList/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/OpenItemsList/Filter/AssetType"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}

					/// <summary>
					/// The SubQuery segment in the name makes this a separate resolver from the
					/// list-level AssetType filter above, even though the method name is the same.
					/// </summary>
					internal static class SubQuery {
						internal static class Filter {
							[ResolverName("TeamRoom/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType")]
							internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
								var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType"};
								return Inject(new PendingProfileValueResolver(filterMeta, cfg));
							}
						}
					}
				}

				/// <summary>
				/// Same filters as OpenItemsList except Closed, each under its own ClosedItemsList
				/// name.
				/// </summary>
				internal static class ClosedItemsList {
					internal static class Filter {
						[ResolverName("TeamRoom/CloseIteration/ClosedItemsList/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/ClosedItemsList/Filter/Owner"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/CloseIteration/ClosedItemsList/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/ClosedItemsList/Filter/Status"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/CloseIteration/ClosedItemsList/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/ClosedItemsList/Filter/AssetType"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}

					/// <summary>
					/// Nested-query counterpart of the list's AssetType filter, registered under
					/// its own SubQuery name.
					/// </summary>
					internal static class SubQuery {
						internal static class Filter {
							[ResolverName("TeamRoom/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType")]
							internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
								var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType"};
								return Inject(new PendingProfileValueResolver(filterMeta, cfg));
							}
						}
					}
				}
			}

			/// <summary>
			/// Member planning has a list grouped by member and a list without a member. The Theme
			/// and Closed filters sit in MemberList's SubQuery but directly on NoMemberList.
			/// </summary>
			internal static class MemberPlanning {
				internal static class MemberList {
					internal static class Filter {
						[ResolverName("TeamRoom/MemberPlanning/MemberList/Filter/MemberGroup")]
						internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/MemberList/Filter/MemberGroup"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// The registered name has no Filter segment, unlike its siblings, and Name
						/// repeats that form. It carries a "false" default even though it is an
						/// owner filter.
						/// </summary>
						[ResolverName("TeamRoom/MemberPlanning/MemberList/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/MemberList/Owner", DefaultValue = "false"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}

					internal static class SubQuery {
						/// <summary>
						/// Filters for the nested query of the member list; Closed defaults to
						/// "false".
						/// </summary>
						internal static class Filter {
							[ResolverName("TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Theme")]
							internal static IFilterResolver Theme(IFilterMeta filterMeta) {
								var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Theme"};
								return Inject(new PendingProfileValueResolver(filterMeta, cfg));
							}

							[ResolverName("TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Closed")]
							internal static IFilterResolver Closed(IFilterMeta filterMeta) {
								var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/MemberList/SubQuery/Filter/Closed", DefaultValue = "false"};
								return Inject(new PendingProfileValueResolver(filterMeta, cfg));
							}
						}
					}
				}

				/// <summary>
				/// Theme and Closed here are list-level filters with names distinct from the
				/// MemberList SubQuery pair, so the two lists resolve them separately.
				/// </summary>
				internal static class NoMemberList {
					internal static class Filter {
						[ResolverName("TeamRoom/MemberPlanning/NoMemberList/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/NoMemberList/Filter/Theme"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/MemberPlanning/NoMemberList/Filter/Closed")]
						internal static IFilterResolver Closed(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/MemberPlanning/NoMemberList/Filter/Closed", DefaultValue = "false"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}
				}
			}

			internal static partial class DependencyBoard {
				/// <summary>
				/// Eight backlog filters, all pending resolvers. IncludeClosed is the only one
				/// given a default, "false".
				/// </summary>
				internal static class BackLog {
					internal static class Filter {
						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/Owner"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/AssetType"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// The default "false" applies to IncludeClosed alone; the other backlog
						/// filters leave DefaultValue unset.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/IncludeClosed", DefaultValue = "false"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/Theme"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/Epic")]
						internal static IFilterResolver Epic(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/Epic"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/Priority")]
						internal static IFilterResolver Priority(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/Priority"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
						internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/BackLog/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/BackLog/Filter/Status"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}
				}

				internal static partial class Epic {
					/// <summary>
					/// Holds a default setting rather than a filter, built as a plain
					/// ProfileValueResolver without the filter metadata.
					/// </summary>
					internal static class Default {
						/// <summary>
						/// The registered name ends in DefaultAssetState while the method is called
						/// AssetState, so lookups by name use the attribute string. Its default is
						/// "true", the only "true" default in this file.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Default/DefaultAssetState")]
						internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration { Name = "TeamRoom/DependencyBoard/Epic/Default/DefaultAssetState", DefaultValue = "true" };
							return Inject(new ProfileValueResolver(cfg));
						}
					}

					internal static partial class Filter {
						/// <summary>
						/// Base resolver that StrategicThemeUnassigned reads before building its
						/// own.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
						internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// Trace: StrategicThemeUnassigned(meta) calls StrategicTheme(meta), which
						/// builds and injects a separate StrategicTheme resolver. LoadCurrentValue
						/// returns its value v, and IsUnassignedValueExist(v, "0") becomes the
						/// DefaultValue of StrategicTheme_Unassigned.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
						internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
							// The sibling value is read here, before the configuration exists,
							// because the default below is computed from it when this resolver is
							// built.
							var val = StrategicTheme(filterMeta).LoadCurrentValue();
							// "0" is the marker passed for themes; the epic and epic-root variants
							// pass Oid.Null.Token instead.
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned", DefaultValue = IsUnassignedValueExist(val, "0")};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Epic")]
						internal static IFilterResolver Epic(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/Epic"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// Same pattern as StrategicThemeUnassigned, but paired with the Epic
						/// filter and the Oid.Null.Token marker.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Epic_Unassigned")]
						internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
							// Builds a separate Epic resolver through the factory above so that
							// its current value can be passed on.
							var val = Epic(filterMeta).LoadCurrentValue();
							// Oid.Null.Token is the marker here rather than "0", matching how
							// epics are identified by Oid.
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/Epic_Unassigned", DefaultValue = IsUnassignedValueExist(val, Oid.Null.Token)};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot")]
						internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/EpicRoot"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// Mirrors EpicUnassigned for the root epic filter, using the same
						/// Oid.Null.Token marker.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
						internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
							var val = EpicRoot(filterMeta).LoadCurrentValue();
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned", DefaultValue = IsUnassignedValueExist(val, Oid.Null.Token)};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// Category has no _Unassigned counterpart in this block.
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Category")]
						internal static IFilterResolver Category(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/Category"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/Owner"};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}

						/// <summary>
						/// Owner follows the StrategicTheme pattern: it reads the Owner filter's
						/// current value and checks it against "0".
						/// </summary>
						[ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Owner_Unassigned")]
						internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
							// Calls Owner(filterMeta) again, so a second Owner resolver is built
							// and injected just to read its value.
							var val = Owner(filterMeta).LoadCurrentValue();
							// Like StrategicThemeUnassigned, this passes "0" rather than
							// Oid.Null.Token. The result of IsUnassignedValueExist is fixed as the
							// default when this resolver is built.
							var cfg = new ProfileValueResolver.Configuration {Name = "TeamRoom/DependencyBoard/Epic/Filter/Owner_Unassigned", DefaultValue = IsUnassignedValueExist(val, "0")};
							return Inject(new PendingProfileValueResolver(filterMeta, cfg));
						}
					}
				}
			}
		}
	}
}
