/*
 * Provides factory methods that each turn an IFilterMeta into an IFilterResolver for one named
 * filter on planning, build and report lists. Each method carries a ResolverName attribute with a
 * slash-separated path, and the nesting of the static classes spells that same path segment by
 * segment. Every method follows one recipe: build a ProfileValueResolver.Configuration whose Name
 * repeats the attribute string, sometimes add DefaultValue "false" or AllowReset false, then wrap
 * it in a resolver and return what Inject gives back. The methods hold no state and do not call
 * one another, so no call order is needed among them.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ResolverManager
	{
		internal static partial class Planning
		{
			internal static partial class WorkitemPlanning
			{
				internal static partial class TaskTestList
				{
					/// <summary>
					/// More is not partial, so Priority is its only resolver. The chain Planning,
					/// WorkitemPlanning, TaskTestList, More matches the resolver name one segment
					/// at a time.
					/// </summary>
					internal static class More
					{
						/// <summary>
						/// The attribute string and the Configuration Name below are two separate
						/// literals that match character for character. Nothing here derives one
						/// from the other, so renaming a filter means editing both.
						/// </summary>
						[ResolverName("Planning/WorkitemPlanning/TaskTestList/More/Priority")]
						internal static IFilterResolver Priority(IFilterMeta filterMeta)
						{
							// Only Name is set, so every other Configuration property keeps the
							// value the Configuration type gives it. The Closed-style resolvers
							// further down differ only by adding DefaultValue.
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/TaskTestList/More/Priority"
							};
							// The pending resolver receives both the caller's filterMeta and the
							// configuration. The method returns Inject's result rather than the
							// new instance itself, so whatever Inject does to a resolver happens
							// before the caller sees it.
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}

					/// <summary>
					/// SubQuery and its nested Filter add two path segments, which produces the
					/// name Planning/WorkitemPlanning/TaskTestList/SubQuery/Filter/AssetType.
					/// </summary>
					internal static class SubQuery
					{
						internal static class Filter
						{
							/// <summary>
							/// Shares the method name AssetType with
							/// ThemeStoryList.Filter.AssetType. C# allows this because they sit in
							/// different nested classes, and their full path strings also differ.
							/// </summary>
							[ResolverName("Planning/WorkitemPlanning/TaskTestList/SubQuery/Filter/AssetType")]
							internal static IFilterResolver AssetType(IFilterMeta filterMeta)
							{
								var config = new ProfileValueResolver.Configuration
								{
									Name = "Planning/WorkitemPlanning/TaskTestList/SubQuery/Filter/AssetType"
								};
								return Inject(new PendingProfileValueResolver(filterMeta, config));
							}
						}
					}
				}

				/// <summary>
				/// ThemeStoryList and its Filter are not partial, so all seven of its resolvers
				/// appear in this block: Timebox, Team, Theme, Status, Closed, AssetType and
				/// EffectiveAssetState.
				/// </summary>
				internal static class ThemeStoryList
				{
					internal static class Filter
					{
						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Timebox")]
						internal static IFilterResolver Timebox(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/Timebox"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Team")]
						internal static IFilterResolver Team(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/Team"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/Status"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						/// <summary>
						/// Closed is the only ThemeStoryList filter with a default. The default is
						/// given as the string "false", not as a bool literal.
						/// </summary>
						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Closed")]
						internal static IFilterResolver Closed(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/Closed",
								DefaultValue = "false"
							};
							// Apart from the added default, the construction matches its siblings,
							// so the default is the only difference this code gives Closed.
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/AssetType"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Planning/WorkitemPlanning/ThemeStoryList/Filter/EffectiveAssetState")]
						internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeStoryList/Filter/EffectiveAssetState"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}

				/// <summary>
				/// ThemeTreeList is non-partial and holds a single filter, Inactive, which is
				/// therefore its whole set.
				/// </summary>
				internal static class ThemeTreeList
				{
					internal static class Filter
					{
						[ResolverName("Planning/WorkitemPlanning/ThemeTreeList/Filter/Inactive")]
						internal static IFilterResolver Inactive(IFilterMeta filterMeta)
						{
							// Every configuration in this file that sets DefaultValue sets it to
							// the string "false". There are seven of them, all Closed, Inactive,
							// ShowClosed or ClosedTimebox filters, and every other configuration
							// leaves DefaultValue unset.
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Planning/WorkitemPlanning/ThemeTreeList/Filter/Inactive",
								DefaultValue = "false"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}
			}
		}

		/// <summary>
		/// This class sits directly under ResolverManager rather than under Planning or Reports.
		/// That is why its resolver name starts at PrimaryWorkitemCompletedInBuildRuns with no
		/// prefix.
		/// </summary>
		internal static class PrimaryWorkitemCompletedInBuildRuns
		{
			internal static class AddList
			{
				/// <summary>
				/// BuildProject appears three times in this file: here, in Reports/BuildRunList and
				/// in Reports/Builds/BuildRunContents. Each has its own path string, and they share
				/// no configuration object.
				/// </summary>
				[ResolverName("PrimaryWorkitemCompletedInBuildRuns/AddList/BuildProject")]
				internal static IFilterResolver BuildProject(IFilterMeta filterMeta)
				{
					var config = new ProfileValueResolver.Configuration
					{
						Name = "PrimaryWorkitemCompletedInBuildRuns/AddList/BuildProject"
					};
					return Inject(new PendingProfileValueResolver(filterMeta, config));
				}
			}
		}

		internal static partial class Reports
		{
			/// <summary>
			/// BuildRunList mixes direct resolvers (BuildProject, StartDate, EndDate) with a nested
			/// Filter class. The first three names therefore have no Filter segment, while Closed
			/// does.
			/// </summary>
			internal static class BuildRunList
			{
				[ResolverName("Reports/BuildRunList/BuildProject")]
				internal static IFilterResolver BuildProject(IFilterMeta filterMeta)
				{
					// Uses the one-line initializer form; the content matches the multi-line form
					// used elsewhere, and only the layout differs.
					var config = new ProfileValueResolver.Configuration { Name = "Reports/BuildRunList/BuildProject" };
					return Inject(new PendingProfileValueResolver(filterMeta, config));
				}

				/// <summary>
				/// StartDate and EndDate are configured separately and neither has a default.
				/// Nothing in these two methods relates one value to the other.
				/// </summary>
				[ResolverName("Reports/BuildRunList/StartDate")]
				internal static IFilterResolver StartDate(IFilterMeta filterMeta)
				{
					var config = new ProfileValueResolver.Configuration
					{
						Name = "Reports/BuildRunList/StartDate"
					};
					return Inject(new PendingProfileValueResolver(filterMeta, config));
				}

				[ResolverName("Reports/BuildRunList/EndDate")]
				internal static IFilterResolver EndDate(IFilterMeta filterMeta)
				{
					var config = new ProfileValueResolver.Configuration
					{
						Name = "Reports/BuildRunList/EndDate"
					};
					return Inject(new PendingProfileValueResolver(filterMeta, config));
				}

				internal static class Filter
				{
					[ResolverName("Reports/BuildRunList/Filter/Closed")]
					internal static IFilterResolver Closed(IFilterMeta filterMeta)
					{
						// Mirrors the ThemeStoryList Closed resolver: the same string default
						// "false" and the same pending wrapper.
						var config = new ProfileValueResolver.Configuration { Name = "Reports/BuildRunList/Filter/Closed", DefaultValue = "false" };
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}
				}
			}
			
			internal static class Builds
			{
				/// <summary>
				/// BuildRunContents is the only class here whose resolvers are not all built the
				/// same way: BuildProject differs from StartBuildRun and EndBuildRun below.
				/// </summary>
				internal static class BuildRunContents
				{
					[ResolverName("Reports/Builds/BuildRunContents/BuildProject")]
					internal static IFilterResolver BuildProject(IFilterMeta filterMeta)
					{
						// AllowReset = false appears on this configuration and on no other in the
						// file. Every other configuration leaves AllowReset at its type default.
						var config = new ProfileValueResolver.Configuration { Name = "Reports/Builds/BuildRunContents/BuildProject", AllowReset = false };
						// Unlike every other method in the file, this one constructs a
						// ProfileValueResolver directly from the configuration instead of a
						// PendingProfileValueResolver.
						return Inject(new ProfileValueResolver(config));
					}

					/// <summary>
					/// StartBuildRun and EndBuildRun return to the pending pattern. If
					/// BuildProject's form were copied onto them, they would stop passing
					/// filterMeta to the resolver they build.
					/// </summary>
					[ResolverName("Reports/Builds/BuildRunContents/StartBuildRun")]
					internal static IFilterResolver StartBuildRun(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration { Name = "Reports/Builds/BuildRunContents/StartBuildRun" };
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}

					[ResolverName("Reports/Builds/BuildRunContents/EndBuildRun")]
					internal static IFilterResolver EndBuildRun(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration { Name = "Reports/Builds/BuildRunContents/EndBuildRun" };
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}
				}
			}

			internal static partial class Lists
			{
				/// <summary>
				/// IterationList has two resolvers: Owner with no default, and Closed with the
				/// string default "false".
				/// </summary>
				internal static class IterationList
				{
					[ResolverName("Reports/Lists/IterationList/Owner")]
					internal static IFilterResolver Owner(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration
						{
							Name = "Reports/Lists/IterationList/Owner"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}

					[ResolverName("Reports/Lists/IterationList/Closed")]
					internal static IFilterResolver Closed(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration
						{
							Name = "Reports/Lists/IterationList/Closed",
							DefaultValue = "false"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}
				}

				/// <summary>
				/// RetrospectiveList names its flag ShowClosed rather than Closed. Its path
				/// therefore ends in ShowClosed and does not follow the .../Closed pattern used by
				/// the other lists.
				/// </summary>
				internal static class RetrospectiveList
				{
					[ResolverName("Reports/Lists/RetrospectiveList/Timebox")]
					internal static IFilterResolver Timebox(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration
						{
							Name = "Reports/Lists/RetrospectiveList/Timebox"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}

					[ResolverName("Reports/Lists/RetrospectiveList/Team")]
					internal static IFilterResolver Team(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration
						{
							Name = "Reports/Lists/RetrospectiveList/Team"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}

					[ResolverName("Reports/Lists/RetrospectiveList/ShowClosed")]
					internal static IFilterResolver ShowClosed(IFilterMeta filterMeta)
					{
						var config = new ProfileValueResolver.Configuration
						{
							Name = "Reports/Lists/RetrospectiveList/ShowClosed",
							DefaultValue = "false"
						};
						return Inject(new PendingProfileValueResolver(filterMeta, config));
					}
				}

				/// <summary>
				/// MilestoneList.Filter holds just one resolver, Date, with no default.
				/// </summary>
				internal static class MilestoneList
				{
					internal static class Filter
					{
						[ResolverName("Reports/Lists/MilestoneList/Filter/Date")]
						internal static IFilterResolver Date(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/MilestoneList/Filter/Date"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}

				/// <summary>
				/// DefectList.Filter is not partial and declares seven resolvers: Timebox, Epic,
				/// Team, Theme, Owner, Status and Closed. Only Closed carries a default.
				/// </summary>
				internal static class DefectList
				{
					internal static class Filter
					{
						[ResolverName("Reports/Lists/DefectList/Filter/Timebox")]
						internal static IFilterResolver Timebox(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Timebox"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Epic")]
						internal static IFilterResolver Epic(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Epic"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Team")]
						internal static IFilterResolver Team(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Team"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Theme"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Owner"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Status")]
						internal static IFilterResolver Status(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Status"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/DefectList/Filter/Closed")]
						internal static IFilterResolver Closed(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/DefectList/Filter/Closed",
								DefaultValue = "false"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}

				/// <summary>
				/// EffortList.Filter declares five resolvers: Timebox, Member, Team, Theme and
				/// ClosedTimebox. ClosedTimebox is the only one with a default, and its name adds
				/// Timebox to the usual Closed.
				/// </summary>
				internal static class EffortList
				{
					internal static class Filter
					{
						[ResolverName("Reports/Lists/EffortList/Filter/Timebox")]
						internal static IFilterResolver Timebox(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/EffortList/Filter/Timebox"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/EffortList/Filter/Member")]
						internal static IFilterResolver Member(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/EffortList/Filter/Member"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/EffortList/Filter/Team")]
						internal static IFilterResolver Team(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/EffortList/Filter/Team"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/EffortList/Filter/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/EffortList/Filter/Theme"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						[ResolverName("Reports/Lists/EffortList/Filter/ClosedTimebox")]
						internal static IFilterResolver ClosedTimebox(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/EffortList/Filter/ClosedTimebox",
								DefaultValue = "false"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}

				internal static partial class IssueList
				{
					internal static partial class Filter
					{
						/// <summary>
						/// IssueList.Filter is declared partial, so C# lets further parts of the
						/// class add resolvers beside Owner and Team. Method names must stay unique
						/// across all parts, or the class will not compile.
						/// </summary>
						[ResolverName("Reports/Lists/IssueList/Filter/Owner")]
						internal static IFilterResolver Owner(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/IssueList/Filter/Owner"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}

						/// <summary>
						/// Team follows the same plain recipe as Owner: the Name only, the pending
						/// wrapper, and the value returned from Inject.
						/// </summary>
						[ResolverName("Reports/Lists/IssueList/Filter/Team")]
						internal static IFilterResolver Team(IFilterMeta filterMeta)
						{
							var config = new ProfileValueResolver.Configuration
							{
								Name = "Reports/Lists/IssueList/Filter/Team"
							};
							return Inject(new PendingProfileValueResolver(filterMeta, config));
						}
					}
				}
			}
		}
	}
}
