/*
 * Maps each planning-room filter name to a factory that builds a profile-backed filter resolver
 * and passes it through Inject. The names cover the epic breakdown list, the add-member and
 * remove-member dialogs, and the dependency board with its backlog and epic panes. Almost every
 * factory wraps a PendingProfileValueResolver around the incoming filter meta and a configuration
 * whose Name matches its ResolverName attribute string; a few also set a literal default. Each
 * _Unassigned factory first builds its sibling filter's resolver and reads its current value, then
 * derives its own default from that value through IsUnassignedValueExist. So the sibling must be
 * resolvable whenever its _Unassigned partner is requested.
 */
using System.Web;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ResolverManager {
		internal static partial class PlanningRoom {
			internal static partial class EpicBreakdownList {
				internal static partial class Filter {
					/// <summary>
					/// In every factory here, the attribute string and the configuration Name are
					/// the same literal, so editing one without the other makes the registered name
					/// and the profile name differ.
					/// </summary>
					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/Epic_Unassigned")]
					internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
						// Each call builds a fresh resolver for this list's Epic filter only to
						// read its stored value. This must happen before the configuration below
						// is built, because the default is computed from that value.
						var epicNetworkFilterValue = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.Epic(filterMeta).LoadCurrentValue();

						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/Epic_Unassigned",
							DefaultValue = IsUnassignedValueExist(epicNetworkFilterValue, Oid.Null.Token)
						}));
					}

					/// <summary>
					/// No DefaultValue is set here, so the configuration keeps its own default.
					/// EpicRootUnassigned below reads this resolver's current value.
					/// </summary>
					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/EpicRoot")]
					internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/EpicRoot"
						}));
					}
					
					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/EpicRoot_Unassigned")]
					internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
						// This follows the same order as EpicUnassigned: it calls the EpicRoot
						// factory above, which creates a second resolver for the same name, and
						// loads its value before the _Unassigned configuration exists.
						var epicRootValue = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.EpicRoot(filterMeta).LoadCurrentValue();

						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/EpicRoot_Unassigned",
							DefaultValue = IsUnassignedValueExist(epicRootValue, Oid.Null.Token)
						}));
					}

					/// <summary>
					/// StrategicThemeUnassigned, right below, reads this resolver's value to build
					/// its own default.
					/// </summary>
					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/StrategicTheme")]
					internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/StrategicTheme"
						}));
					}

					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/StrategicTheme_Unassigned")]
					internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
						var strategicThemeValue = ResolverManager.PlanningRoom.EpicBreakdownList.Filter.StrategicTheme(filterMeta).LoadCurrentValue();

						// Strategic theme passes "0" rather than Oid.Null.Token as the token given
						// to IsUnassignedValueExist.
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/StrategicTheme_Unassigned",
							DefaultValue = IsUnassignedValueExist(strategicThemeValue, "0")
						}));
					}

					[ResolverName("PlanningRoom/EpicBreakdownList/Filter/Category")]
					public static IFilterResolver Category(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/EpicBreakdownList/Filter/Category"
						}));
					}
				}
			}

			/// <summary>
			/// Unlike EpicBreakdownList and DependencyBoard, the AddMember and RemoveMember classes
			/// are not partial, so all their factories must live in this file.
			/// </summary>
			internal static class AddMember {
				internal static class Filter {
					/// <summary>
					/// AddMember and RemoveMember define MemberGroup and Project factories with the
					/// same shape but different names, so each dialog keeps its own profile value.
					/// </summary>
					[ResolverName("PlanningRoom/AddMember/Filter/MemberGroup")]
					internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/AddMember/Filter/MemberGroup"
						}));
					}

					[ResolverName("PlanningRoom/AddMember/Filter/Project")]
					internal static IFilterResolver Project(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/AddMember/Filter/Project"
						}));
					}
				}
			}

			internal static class RemoveMember {
				internal static class Filter {
					[ResolverName("PlanningRoom/RemoveMember/Filter/Inactive")]
					internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
						// Among the member-dialog filters, only Inactive has a literal default,
						// given as the text "false".
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/RemoveMember/Filter/Inactive",
							DefaultValue = "false"
						}));
					}

					[ResolverName("PlanningRoom/RemoveMember/Filter/MemberGroup")]
					internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/RemoveMember/Filter/MemberGroup"
						}));
					}

					[ResolverName("PlanningRoom/RemoveMember/Filter/Project")]
					internal static IFilterResolver Project(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/RemoveMember/Filter/Project"
						}));
					}
				}
			}

			internal static partial class DependencyBoard {
				/// <summary>
				/// These are the board-level filters. The backlog and epic panes below have their
				/// own nested Filter classes with longer names, so a leaf name such as Owner, Epic
				/// or StrategicTheme used in two places is two separate profile values.
				/// </summary>
				internal static class Filter {

					[ResolverName("PlanningRoom/DependencyBoard/Filter/StartDate")]
					internal static IFilterResolver StartDate(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/StartDate"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/Duration")]
					public static IFilterResolver Duration(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/Duration"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/DurationInterval")]
					public static IFilterResolver DurationInterval(IFilterMeta filterMeta) {
						// "Weeks" is the only non-boolean literal default in this file, and it is
						// passed as text exactly as spelled.
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/DurationInterval",
							DefaultValue = "Weeks"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/GroupBy")]
					public static IFilterResolver GroupBy(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/GroupBy"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/ColumnBy")]
					public static IFilterResolver ColumnBy(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/ColumnBy"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/ShowPast")]
					public static IFilterResolver ShowPast(IFilterMeta filterMeta) {
						// ShowPast defaults to "true", whereas the backlog's IncludeClosed
						// defaults to "false".
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/ShowPast",
							DefaultValue = "true"
						}));
					}

					[ResolverName("PlanningRoom/DependencyBoard/Filter/DependencyView")]
					public static IFilterResolver DependencyView(IFilterMeta filterMeta) {
						return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
							Name = "PlanningRoom/DependencyBoard/Filter/DependencyView"
						}));
					}
				}

				internal static class BackLog {
					internal static class Filter {
						/// <summary>
						/// All backlog-pane filters use PendingProfileValueResolver, and none
						/// computes its default from another filter.
						/// </summary>
						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/Owner"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/AssetType"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
							// IncludeClosed is the only backlog filter with a literal default.
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/IncludeClosed",
								DefaultValue = "false"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/Theme"
							}));
						}

						/// <summary>
						/// The backlog Epic filter has no _Unassigned partner, unlike the epic
						/// pane's Epic filter further down.
						/// </summary>
						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/Epic")]
						internal static IFilterResolver Epic(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/Epic"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/Priority")]
						internal static IFilterResolver Priority(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/Priority"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState")]
						internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/EffectiveAssetState"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/BackLog/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/BackLog/Filter/Status"
							}));
						}
					}
				}

				internal static partial class Epic {
					/// <summary>
					/// AssetState is the only factory here that builds a plain
					/// ProfileValueResolver, and it does not pass filterMeta on. Its registered
					/// name ends in DefaultAssetState, while the method itself is named AssetState.
					/// </summary>
					internal static class Default {
						[ResolverName("PlanningRoom/DependencyBoard/Epic/Default/DefaultAssetState")]
						internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
							return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Default/DefaultAssetState",
								DefaultValue = "true"
							}));
						}
					}

					internal static partial class Filter {

						/// <summary>
						/// The epic pane repeats the breakdown list's StrategicTheme, Epic,
						/// EpicRoot and Category filters under its own DependencyBoard/Epic prefix,
						/// so the two screens keep separate values.
						/// </summary>
						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme")]
						internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned")]
						internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
							// The fully qualified path ties this read to the epic pane's
							// StrategicTheme factory, not the breakdown list's factory of the same
							// name. The sibling's value is loaded before the _Unassigned
							// configuration is built.
							var strategicThemeValue = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.StrategicTheme(filterMeta).LoadCurrentValue();

							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/StrategicTheme_Unassigned",
								DefaultValue = IsUnassignedValueExist(strategicThemeValue, "0")
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Epic")]
						internal static IFilterResolver Epic(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/Epic"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Epic_Unassigned")]
						internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
							// This reads the pane's own Epic filter and, like the breakdown list's
							// Epic_Unassigned, passes Oid.Null.Token as the token.
							var epicNetworkFilterValue = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Epic(filterMeta).LoadCurrentValue();

							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/Epic_Unassigned",
								DefaultValue = IsUnassignedValueExist(epicNetworkFilterValue, Oid.Null.Token)
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot")]
						internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned")]
						internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
							// This uses the same two-step pattern for the epic root: load the
							// sibling's value, then compute the default with Oid.Null.Token.
							var epicRootValue = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EpicRoot(filterMeta).LoadCurrentValue();

							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/EpicRoot_Unassigned",
								DefaultValue = IsUnassignedValueExist(epicRootValue, Oid.Null.Token)
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Category")]
						internal static IFilterResolver Category(IFilterMeta filterMeta) {
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/Category"
							}));
						}

						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta) {
							// Owner has an _Unassigned partner only in this pane; the backlog
							// pane's Owner factory has none.
							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/Owner"
							}));
						}
						
						[ResolverName("PlanningRoom/DependencyBoard/Epic/Filter/Owner_Unassigned")]
						internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
							// The owner pair passes "0" as its token, the same as the
							// strategic-theme pairs, so changing how the Owner filter stores its
							// values can change this default.
							var ownerValue = ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Owner(filterMeta).LoadCurrentValue();

							return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration {
								Name = "PlanningRoom/DependencyBoard/Epic/Filter/Owner_Unassigned",
								DefaultValue = IsUnassignedValueExist(ownerValue, "0")
							}));
						}
					}
				}
			}
		}
	}
}
