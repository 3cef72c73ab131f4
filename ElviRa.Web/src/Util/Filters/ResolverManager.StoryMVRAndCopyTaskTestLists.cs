/*
 * Maps named filter and assign settings on several list, popup and dashboard screens to resolvers
 * that supply their values. Each public method carries a ResolverName attribute and returns its
 * resolver through Inject. Most settings are read from the user's profile through
 * PendingProfileValueResolver. RegressionSuite instead reads the current asset context token. The
 * cumulative-flow start date is built by a cascade: FilterStartDate first, then a computed default
 * derived from the iteration's begin and end dates and today's date.
 */
using System;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using DateTime = ElviRa.DB.DateTime;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ResolverManager {
		
		internal static partial class Popups {
			
			/// <summary>
			/// Request-template popup: its single Scope filter is profile-backed with no default,
			/// so it has no configured fallback, unlike the Closed and IncludeClosed settings
			/// further down.
			/// </summary>
			internal static class RequestTemplateList {
				
				internal static class Filter {
					
					[ResolverName("Popups/RequestTemplateList/Filter/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						// In every attributed method in this file, the ResolverName text and the
						// configuration Name are the same string. A rename should change both
						// together to keep them matched.
						var configuration = new ProfileValueResolver.Configuration { Name = "Popups/RequestTemplateList/Filter/Scope" };
						// The resolver is passed through Inject before it is returned, as every
						// attributed method here does. The only unattributed helper,
						// DefaultStartDate, returns its resolver without Inject.
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			
			/// <summary>
			/// Regression-test popup: Team, Owner, Category and Status come from the profile.
			/// RegressionSuite is not a stored choice; it is taken from the asset currently in
			/// context.
			/// </summary>
			internal static class RegressionTestList {
				
				internal static class Filter {
					
					[ResolverName("Popups/RegressionTestList/Filter/Team")]
					internal static IFilterResolver Team(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "Popups/RegressionTestList/Filter/Team" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("Popups/RegressionTestList/Filter/Owner")]
					internal static IFilterResolver Owner(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "Popups/RegressionTestList/Filter/Owner" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("Popups/RegressionTestList/Filter/Category")]
					internal static IFilterResolver Category(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "Popups/RegressionTestList/Filter/Category" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("Popups/RegressionTestList/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "Popups/RegressionTestList/Filter/Status" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					/// <summary>
					/// The suite filter follows whatever asset is open, so the list shows tests of
					/// that asset rather than a remembered selection.
					/// </summary>
					[ResolverName("Popups/RegressionTestList/Filter/RegressionSuite")]
					internal static IFilterResolver RegressionSuite(IFilterMeta filterMeta) {
						// GetValue is a lambda, so the token is read from
						// ContextManager.AssetContext each time the value is requested, not when
						// the resolver is built. filterMeta is not passed to LambdaResolver.
						var configuration = new LambdaResolver.Configuration { Name = "Popups/RegressionTestList/Filter/RegressionSuite", GetValue = () => ElviRa.Web.Global.ContextManager.AssetContext.Token };
						return Inject(new LambdaResolver(configuration));
					}
				}
			}
		}
		
		/// <summary>
		/// Project scorecard summary: three profile-backed filters (Owner, Status, PlanningLevel),
		/// none with a default value.
		/// </summary>
		internal static class ProjectScorecard {
			
			internal static class Summary {
				
				internal static class Filter {
					
					[ResolverName("ProjectScorecard/Summary/Filter/Owner")]
					internal static IFilterResolver Owner(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "ProjectScorecard/Summary/Filter/Owner" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("ProjectScorecard/Summary/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "ProjectScorecard/Summary/Filter/Status" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("ProjectScorecard/Summary/Filter/PlanningLevel")]
					internal static IFilterResolver PlanningLevel(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "ProjectScorecard/Summary/Filter/PlanningLevel" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
		
		/// <summary>
		/// Story MVR relationship grids: each Assign group holds the settings for picking related
		/// items. AffectedByDefects, Dependants and Dependencies each offer Scope, Theme and
		/// IncludeClosed; the last two also offer AssetType.
		/// </summary>
		internal static class StoryMVR {
			
			internal static class AffectedByDefects {
				
				internal static class Assign {
					
					[ResolverName("StoryMVR/AffectedByDefects/Assign/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/AffectedByDefects/Assign/Scope" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/AffectedByDefects/Assign/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/AffectedByDefects/Assign/Theme" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/AffectedByDefects/Assign/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						// DefaultValue is the string "false", not a bool. The configuration takes
						// text, matching the other IncludeClosed and Closed settings in this file.
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/AffectedByDefects/Assign/IncludeClosed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			
			/// <summary>
			/// CompletesPrimaryWorkitems exposes only a BuildProject setting, with no default.
			/// </summary>
			internal static class CompletesPrimaryWorkitems {
				
				internal static class Assign {
					
					[ResolverName("StoryMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
					internal static IFilterResolver BuildProject(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/CompletesPrimaryWorkitems/Assign/BuildProject" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			
			/// <summary>
			/// Dependants and Dependencies below have the same four settings. Only the path prefix
			/// in each Name differs, so each grid keeps its own profile value.
			/// </summary>
			internal static class Dependants {
				
				internal static class Assign {
					
					[ResolverName("StoryMVR/Dependants/Assign/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependants/Assign/Scope" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependants/Assign/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependants/Assign/Theme" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependants/Assign/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependants/Assign/AssetType" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependants/Assign/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependants/Assign/IncludeClosed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			
			internal static class Dependencies {
				
				internal static class Assign {
					
					[ResolverName("StoryMVR/Dependencies/Assign/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependencies/Assign/Scope" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependencies/Assign/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependencies/Assign/Theme" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependencies/Assign/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependencies/Assign/AssetType" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryMVR/Dependencies/Assign/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryMVR/Dependencies/Assign/IncludeClosed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
		
		/// <summary>
		/// Defect planning copy list: Scope plus a Closed flag that falls back to "false".
		/// </summary>
		internal static class DefectPlanning {
			
			internal static class CopyTaskTestList {
				
				internal static class Filter {
					
					[ResolverName("DefectPlanning/CopyTaskTestList/Filter/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "DefectPlanning/CopyTaskTestList/Filter/Scope" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("DefectPlanning/CopyTaskTestList/Filter/Closed")]
					internal static IFilterResolver Closed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "DefectPlanning/CopyTaskTestList/Filter/Closed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
		
		/// <summary>
		/// Story planning copy list: settings are grouped under Filter, More and SubQuery/Filter.
		/// Each group appears in the Name path, so same-named settings in different groups are
		/// stored apart.
		/// </summary>
		internal static class StoryPlanning {
			
			internal static class CopyTaskTestList {
				
				internal static class Filter {
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Scope")]
					internal static IFilterResolver Scope(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Scope" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Timebox")]
					internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Timebox" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Team")]
					internal static IFilterResolver Team(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Team" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Theme" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Status" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Owner")]
					internal static IFilterResolver Owner(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Owner" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/Closed")]
					internal static IFilterResolver Closed(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/Closed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
					
					[ResolverName("StoryPlanning/CopyTaskTestList/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/Filter/AssetType" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
				
				/// <summary>
				/// More holds extra options outside the main Filter group, here only Priority.
				/// </summary>
				internal static class More {
					
					[ResolverName("StoryPlanning/CopyTaskTestList/More/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/More/Priority" };
						return Inject(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
				
				/// <summary>
				/// SubQuery/Filter/AssetType is a different profile entry from Filter/AssetType
				/// above. Both can hold different values at the same time.
				/// </summary>
				internal static class SubQuery {
					
					internal static class Filter {
						
						[ResolverName("StoryPlanning/CopyTaskTestList/SubQuery/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							var configuration = new ProfileValueResolver.Configuration { Name = "StoryPlanning/CopyTaskTestList/SubQuery/Filter/AssetType" };
							return Inject(new PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
			}
		}
		
		internal static partial class Tracking {
			
			internal static partial class StandupDashboard {
				
				internal static partial class CumulativeFlow {
					
					/// <summary>
					/// CalculatedResolver is handed Planning.IterationCommon.Filter.Iteration as
					/// the factory for its source resolver and the attribute token
					/// Timebox.BeginDate. Its configured output is the start date of the selected
					/// iteration.
					/// </summary>
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/TimeboxStartDate")]
					internal static IFilterResolver TimeboxStartDate(IFilterMeta filterMeta) {
						var config = new CalculatedResolver.Configuration {
							Name = "Tracking/StandupDashboard/CumulativeFlow/TimeboxStartDate",
							CreateResolver = Planning.IterationCommon.Filter.Iteration,
							AttributeDefinitionToken = "Timebox.BeginDate"
						};
						return Inject(new CalculatedResolver(filterMeta, config));
					}
					
					/// <summary>
					/// The ResolverCreators array gives the cascade FilterStartDate first and
					/// DefaultStartDate last. Reordering it changes which creator the cascade
					/// receives first.
					/// </summary>
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/StartDate")]
					internal static IFilterResolver StartDate(IFilterMeta filterMeta) {
						var config = new CascadeResolver.Configuration {
							Name = "Tracking/StandupDashboard/CumulativeFlow/StartDate",
							ResolverCreators = new Func<IFilterMeta, IFilterResolver>[]{ FilterStartDate, DefaultStartDate }
						};
						return Inject(new CascadeResolver(filterMeta, config));
					}
					
					/// <summary>
					/// Builds the fallback start date for the cumulative-flow chart. It has no
					/// ResolverName, no configured Name and is not passed through Inject; it is
					/// reached only through the StartDate cascade.
					/// </summary>
					private static IFilterResolver DefaultStartDate(IFilterMeta filterMeta) {
						var config = new LambdaResolver.Configuration {
							GetValue = () => {
								// Runs inside GetValue, so each read builds fresh TimeboxStartDate
								// and TimeboxEndDate resolvers and loads both values. Both are
								// converted through ElviRa.DB.DateTime, the alias declared in the
								// usings.
								var timeboxStart = TimeboxStartDate(filterMeta).LoadValue();
								var timeBoxStartDate = new DateTime(timeboxStart).ToDateTime();
								var timeboxEnd = TimeboxEndDate(filterMeta).LoadValue();
								// The loaded end value is moved back one day, so the day before
								// the stored end is treated as the iteration's last day.
								var timeBoxEndDate = new DateTime(timeboxEnd).ToDateTime().AddDays(-1);
								// Date drops the time part of local now, so the comparisons below
								// work on whole days.
								var today = ElviRa.Web.Global.Time.LocalNow.Date;
								// The anchor is the earlier of that last day and today, so a
								// still-running iteration counts back from today. Two calendar
								// months are then subtracted. If the iteration ends in the future,
								// the anchor is today and the result is two months before today.
								var twoMonthPrior = (timeBoxEndDate > today ? today : timeBoxEndDate).AddMonths(-2);
								// Returns the later of the iteration start and the two-month
								// point, as an ISO string. If an iteration began three months
								// before the anchor, the two-month point wins. If it began three
								// weeks before, its own start wins, so the chart never begins
								// before the iteration.
								return (timeBoxStartDate > twoMonthPrior ? timeBoxStartDate : twoMonthPrior).ToIsoString();
							}
						};
						return new LambdaResolver(config);
					}
				}
			}
		}
	}
}
