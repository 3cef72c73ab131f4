/*
 * Registers named filter resolvers for a team room and for an epic dashboard trend chart. Each
 * resolver is a static factory that takes an IFilterMeta. The string in its ResolverName attribute
 * matches the Name or key given to the resolver it builds. Most factories configure a
 * ProfileValueResolver or a PendingProfileValueResolver, sometimes with a string default or with
 * AllowReset set to false, and pass it to Inject. Some read the current IRoom from the
 * ServiceLocator once, when the factory runs, and wrap a fixed token in a ReadOnlyValueResolver.
 * Others put their work in a LambdaResolver's GetValue callback, or derive a value from the
 * TeamRoom.Iteration resolver through a CalculatedResolver.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
	using System;

	partial class ResolverManager {
		internal static partial class EpicDashboardTrend {

			/// <summary>
			/// The work sits inside GetValue, so the start and end dates are looked up again each
			/// time the value is requested, not once when the resolver is built. The result is the
			/// string form of the Duration chosen by BestFitDuration.
			/// </summary>
			[ResolverName("EpicDashboardTrend/Duration")]
			internal static IFilterResolver Duration(IFilterMeta filterMeta) {
				var configuration = new LambdaResolver.Configuration {
					Name = "EpicDashboardTrend/Duration",
					GetValue = () => {
						var startDate = RetrieveStartDate();
						var endDate = RetrieveEndDate();
						// When RetrieveStartDate yields null, BestFitDuration returns a default
						// Duration, and that Duration's string becomes the value.
						return BestFitDuration(startDate, endDate).ToString();
					}
				};
				return Inject(new LambdaResolver(configuration));
			}
			/// <summary>
			/// Finds the end of the trend window for the asset in the current context. If the asset
			/// is inactive, the window ends on the date of its ChangeDate. Otherwise it ends on
			/// today's local date. Both branches take .Date, so the result is always at midnight.
			/// </summary>
			private static DateTime RetrieveEndDate() {
				var contextManager = ServiceLocator.Locator.Resolve<Config.IContextManager>();
				var projectOid = contextManager.AssetContext;
				var dataRetriever = ServiceLocator.Locator.Resolve<IDataRetriever>();
				// The attribute selection is built against projectOid's own asset type, so
				// Inactive and ChangeDate must exist on whatever asset type the context holds.
				var epic = dataRetriever.Retrieve(projectOid, new AttributeSelection("Inactive,ChangeDate", projectOid.AssetType));
				var projectClosed = new {
					Inactive = new DB.Bit(epic.GetAttributeValue("Inactive")).HasValueAndIsTrue,
					ChangeDate = new DB.DateTime(epic.GetAttributeValue("ChangeDate")).ToDateTime().Date,
				};
				// The anonymous object only pairs the two converted attribute values. An inactive
				// flag that is missing or not true counts as still open.
				return projectClosed.Inactive ? projectClosed.ChangeDate : Web.Global.Time.LocalNow.Date;
			}

			/// <summary>
			/// Counts the days from start to end, both days included, and picks the unit by size.
			/// More than 365 days becomes months, more than 30 becomes weeks, and anything else
			/// stays in days.
			/// </summary>
			private static Duration BestFitDuration(DateTime? startDate, DateTime endDate) {
				if(startDate == null) {
					// Returns the parameterless Duration and does no date arithmetic when there is
					// no start date.
					return new Duration();
				}
				// The +1 makes the count inclusive: start and end on the same day gives 1, and Jan
				// 1 to Mar 1 of a non-leap year gives 59 + 1 = 60. If the end is before the start,
				// days is zero or negative and falls through to the day unit.
				var days = (endDate - startDate.Value).Days + 1;
				var result = new Duration(days, ElviRa.Duration.Unit.Day);
				// With 366 or more days the duration is re-expressed via As in months.
				if (days > 365) {
					return result.As(ElviRa.Duration.Unit.Months);
				}
				// From 31 to 365 days the duration is re-expressed in weeks. Exactly 30 days stays
				// in days, and so does 60 - 1 = 59? No: the 60-day example above is above 30, so
				// it becomes weeks.
				if (days > 30) {
					return result.As(ElviRa.Duration.Unit.Weeks);
				}
				return result;
			}
		}
		internal static partial class TeamRoom {
			[ResolverName("TeamRoom/Scope")]
			internal static IFilterResolver Scope(IFilterMeta filterMeta) {
				// The room is resolved and its scope token read when the factory runs. The
				// resolver holds that token as a fixed value, so it does not follow later changes
				// to the room's scope.
				var room = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>();
				return new ReadOnlyValueResolver("TeamRoom/Scope", room.ScopeContext.Token);
			}

			[ResolverName("TeamRoom/PrimaryScope")]
			internal static IFilterResolver PrimaryScope(IFilterMeta filterMeta) { 
				var room = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>();
				// The same fixed-token pattern as Scope, using the primary scope context.
				return new ReadOnlyValueResolver("TeamRoom/PrimaryScope", room.PrimaryScopeContext.Token);
			}

			[ResolverName("TeamRoom/Iteration")]
			internal static IFilterResolver Iteration(IFilterMeta filterMeta) {
				// AllowReset is false here, while the other profile-backed resolvers leave it at
				// its default. IterationBurndown passes this method as CreateResolver, so changes
				// here also change those derived values.
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/Iteration",
					AllowReset = false,
				};
				return Inject(new ProfileValueResolver(configuration));
			}
			[ResolverName("TeamRoom/Release")]
			internal static IFilterResolver Release(IFilterMeta filterMeta) { 
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/Release",
				};
				// Release gives only a name, with no default and no AllowReset setting.
				return Inject(new ProfileValueResolver(configuration));
			}
			[ResolverName("TeamRoom/SelectedParticipant")]
			internal static IFilterResolver SelectedParticipant(IFilterMeta filterMeta) {
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/SelectedParticipant",
				};
				// The factories from here on use PendingProfileValueResolver, which also receives
				// filterMeta. ProfileValueResolver gets only the configuration.
				return Inject(new PendingProfileValueResolver(filterMeta, configuration));
			}

			[ResolverName("TeamRoom/ShowUnplanned")]
			internal static IFilterResolver ShowUnplanned(IFilterMeta filterMeta) {
				// Defaults are strings, so boolean settings are stored and compared as "true" or
				// "false" text.
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/ShowUnplanned",
					DefaultValue = "true",
				};
				return Inject(new PendingProfileValueResolver(filterMeta, configuration));
			}

			[ResolverName("TeamRoom/ShowForecast")]
			internal static IFilterResolver ShowForecast(IFilterMeta filterMeta) {
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/ShowForecast",
					DefaultValue = "true",
				};
				return Inject(new PendingProfileValueResolver(filterMeta, configuration));
			}

			[ResolverName("TeamRoom/Team")]
			internal static IFilterResolver Team(IFilterMeta filterMeta) {
				// Unlike Scope, this value is computed on each request. It is the team token when
				// the room filters by team and "-" when it does not. Unlike the other lambda-based
				// resolver, this one is returned without Inject.
				var configuration = new LambdaResolver.Configuration {
					Name = "TeamRoom/Team",
					GetValue = () => {
						// The room is resolved from the ServiceLocator on each evaluation.
						// TeamContext.Token is only read when FilterByTeam is true.
						var teamContext = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>().TeamContext;
						var filterByTeam = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>().FilterByTeam;
						return (filterByTeam? teamContext.Token : "-");
					}
				};
				return new LambdaResolver(configuration);
			}

			[ResolverName("TeamRoom/Schedule")]
			internal static IFilterResolver Schedule(IFilterMeta filterMeta) {
				// The schedule token is captured when the factory runs, as in Scope.
				var room = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>();
				return new ReadOnlyValueResolver("TeamRoom/Schedule", room.ScheduleContext.Token);
			}

			[ResolverName("TeamRoom/Context")]
			public static IFilterResolver Context(IFilterMeta filterMeta) {
				var room = ServiceLocator.Locator.Resolve<Models.TeamRoom.IRoom>();
				return new ReadOnlyValueResolver("TeamRoom/Context", room.OidToken);
			}

			[ResolverName("TeamRoom/HeaderExpanded")]
			internal static IFilterResolver HeaderExpanded(IFilterMeta filterMeta) { 
				// The header is expanded by default, via the "true" default.
				var configuration = new ProfileValueResolver.Configuration {
					Name = "TeamRoom/HeaderExpanded",
					DefaultValue = "true",
				};
				return Inject(new PendingProfileValueResolver(filterMeta, configuration));
			}

			/// <summary>
			/// These resolvers get their values by building the TeamRoom.Iteration resolver through
			/// CreateResolver and reading a Timebox attribute named by AttributeDefinitionToken
			/// from the iteration it selects.
			/// </summary>
			internal static class IterationBurndown {
				[ResolverName("TeamRoom/IterationBurndown/StartDate")]
				internal static IFilterResolver TimeboxStartDate(IFilterMeta filterMeta) {
					// BeginDate is read with no ConversionMethod set.
					var configuration = new CalculatedResolver.Configuration {
						Name = "TeamRoom/IterationBurndown/StartDate",
						CreateResolver = TeamRoom.Iteration,
						AttributeDefinitionToken = "Timebox.BeginDate",
					};
					return Inject(new CalculatedResolver(filterMeta, configuration));
				}
				[ResolverName("TeamRoom/IterationBurndown/Duration")]
				internal static IFilterResolver TimeboxDuration(IFilterMeta filterMeta) {
					// Only Duration asks for BestFit conversion, so the timebox length is turned
					// into a better-sized unit. BeginDate is returned as read.
					var configuration = new CalculatedResolver.Configuration {
						Name = "TeamRoom/IterationBurndown/Duration",
						CreateResolver = TeamRoom.Iteration,
						AttributeDefinitionToken = "Timebox.Duration",
						ConversionMethod = CalculatedResolver.ConversionMethods.BestFit,
					};
					return Inject(new CalculatedResolver(filterMeta, configuration));
				}
			}

			internal static class Filter {
				/// <summary>
				/// These mirror TeamRoom.Iteration, with AllowReset false, but under their own
				/// names. Setting one does not set the other.
				/// </summary>
				[ResolverName("TeamRoom/Filter/Iteration")]
				internal static IFilterResolver Iteration(IFilterMeta filterMeta) {
					var configuration = new ProfileValueResolver.Configuration {
						Name = "TeamRoom/Filter/Iteration",
						AllowReset = false,
					};
					return Inject(new ProfileValueResolver(configuration));
				}
				[ResolverName("TeamRoom/Filter/Team")]
				internal static IFilterResolver Team(IFilterMeta filterMeta) {
					var configuration = new ProfileValueResolver.Configuration {
						Name = "TeamRoom/Filter/Team",
						AllowReset = false,
					};
					return Inject(new ProfileValueResolver(configuration));
				}
			}

			internal static class Backlog {
				internal static class Filter {

					[ResolverName("TeamRoom/Backlog/Filter/ShowUnestimatedOnly")]
					internal static IFilterResolver ShowUnestimatedOnly(IFilterMeta filterMeta) {
						// Unestimated-only filtering is off unless the profile holds another
						// value.
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/Backlog/Filter/ShowUnestimatedOnly",
							DefaultValue = "false",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			internal static class StoryBoard {
				internal static class Filter {
					/// <summary>
					/// Story board filter settings, each a pending profile value.
					/// ThresholdExceeded, IncludeClosed and ShowBlocked default to "false". The
					/// others give no default.
					/// </summary>
					[ResolverName("TeamRoom/StoryBoard/Filter/HighlightOwner")]
					internal static IFilterResolver HighlightOwner(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/HighlightOwner",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/ThresholdExceeded")]
					internal static IFilterResolver ThresholdExceeded(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/ThresholdExceeded",
							DefaultValue = "false",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/AssetType",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/IncludeClosed",
							DefaultValue = "false",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					[ResolverName("TeamRoom/StoryBoard/Filter/ShowBlocked")]
					internal static IFilterResolver ShowBlocked(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/ShowBlocked",
							DefaultValue = "false",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/Theme",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/Epic")]
					internal static IFilterResolver Epic(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/Epic",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/EffectiveAssetState")]
					internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/EffectiveAssetState",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) { 
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Filter/Status"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				internal static class More {
					/// <summary>
					/// The story board's priority setting has no default.
					/// </summary>
					[ResolverName("TeamRoom/StoryBoard/More/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { //Priority
							Name = "TeamRoom/StoryBoard/More/Priority",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				internal static class Resize {
					/// <summary>
					/// Collapsed columns and rows are kept as two separate profile values with no
					/// default. Each is named under the Resize path.
					/// </summary>
					[ResolverName("TeamRoom/StoryBoard/Resize/CollapsedColumns")]
					internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Resize/CollapsedColumns",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/StoryBoard/Resize/CollapsedRows")]
					internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/StoryBoard/Resize/CollapsedRows",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			internal static class IterationPlanningBoard {
				/// <summary>
				/// These are the same set of filters as the story board, minus owner, threshold and
				/// blocked. The names are distinct, so each board keeps its own choices.
				/// </summary>
				internal static class Filter {

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/AssetType",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/IncludeClosed",
							DefaultValue = "false",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/Theme",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/Epic")]
					internal static IFilterResolver Epic(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/Epic",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/EffectiveAssetState")]
					internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/EffectiveAssetState",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/IterationPlanningBoard/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) { 
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/IterationPlanningBoard/Filter/Status"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				internal static class More {
					/// <summary>
					/// This board keeps its own priority setting, apart from the story board's.
					/// </summary>
					[ResolverName("TeamRoom/IterationPlanningBoard/More/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { //Priority
							Name = "TeamRoom/IterationPlanningBoard/More/Priority",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			internal static partial class ListView {
				internal static partial class Filter {

					/// <summary>
					/// The list view's Theme and Epic filters are pending profile values with no
					/// defaults.
					/// </summary>
					[ResolverName("TeamRoom/ListView/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/ListView/Filter/Theme",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/ListView/Filter/Epic")]
					internal static IFilterResolver Epic(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration {
							Name = "TeamRoom/ListView/Filter/Epic",
						};
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
	}
}
