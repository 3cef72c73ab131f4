/*
 * These methods build the resolvers behind two tracking charts and mix several resolver kinds. The
 * CumulativeFlow Duration resolver is a CascadeResolver given the UserDuration and DefaultDuration
 * methods as creators, in that order. TimeboxEndDate feeds a CalculatedResolver with the iteration
 * filter method and the Timebox.EndDate token. The remaining filters are profile values read
 * through PendingProfileValueResolver.
 */
using System;
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ResolverManager
	{
		internal static partial class Tracking
		{
			internal static partial class StandupDashboard
			{
				internal static partial class CumulativeFlow
				{
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/Duration")]
					internal static IFilterResolver Duration(IFilterMeta filterMeta)
					{
						// The creators are method groups, not results: neither UserDuration nor
						// DefaultDuration runs here. The cascade receives the array in this order,
						// user value first.
						var configuration = new CascadeResolver.Configuration
						{
							Name = "Tracking/StandupDashboard/CumulativeFlow/Duration",
							ResolverCreators = new Func<IFilterMeta, IFilterResolver>[] { UserDuration, DefaultDuration }
						};
						return Inject<CascadeResolver>(new CascadeResolver(filterMeta, configuration));
					}
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/FilterStartDate")]
					internal static IFilterResolver FilterStartDate(IFilterMeta filterMeta)
					{
						ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Tracking/StandupDashboard/CumulativeFlow/FilterStartDate" };
						return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
					}
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/FilterDuration")]
					internal static IFilterResolver FilterDuration(IFilterMeta filterMeta)
					{
						ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Tracking/StandupDashboard/CumulativeFlow/FilterDuration" };
						return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
					}
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/UserDuration")]
					internal static IFilterResolver UserDuration(IFilterMeta filterMeta)
					{
						ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Tracking/StandupDashboard/CumulativeFlow/UserDuration" };
						return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
					}
					/// <summary>
					/// Unlike its neighbours, this method carries no ResolverName attribute, though
					/// its Name follows the same path pattern.
					/// </summary>
					internal static IFilterResolver TimeboxEndDate(IFilterMeta filterMeta)
					{
						// CreateResolver receives the Planning iteration filter method uncalled,
						// and AttributeDefinitionToken names the Timebox.EndDate attribute for the
						// CalculatedResolver.
						var configuration = new CalculatedResolver.Configuration
						{
							Name = "Tracking/StandupDashboard/CumulativeFlow/TimeboxEndDate",
							CreateResolver = ResolverManager.Planning.IterationCommon.Filter.Iteration,
							AttributeDefinitionToken = "Timebox.EndDate"
						};
						return Inject<CalculatedResolver>(new CalculatedResolver(filterMeta, configuration));
					}
					[ResolverName("Tracking/StandupDashboard/CumulativeFlow/DefaultDuration")]
					internal static IFilterResolver DefaultDuration(IFilterMeta filterMeta)
					{
						// ElviRa.Duration is written in full because inside this class the simple
						// name Duration binds to the Duration method above. The lambda builds a
						// new one-week value each time GetValue runs, and filterMeta is not passed
						// to LambdaResolver.
						var configuration = new LambdaResolver.Configuration
						{
							Name = "Tracking/StandupDashboard/CumulativeFlow/DefaultDuration",
							GetValue = () => new ElviRa.Duration(1, ElviRa.Duration.Unit.Weeks).ToString()
						};
						return Inject<LambdaResolver>(new LambdaResolver(configuration));
					}
				}
			}
			internal static partial class StoryBoard
			{
				internal static partial class CycleTime
				{
					[ResolverName("Tracking/StoryBoard/CycleTime/Duration")]
					internal static IFilterResolver Duration(IFilterMeta filterMeta)
					{
						// The default here is the literal text "2 Months" rather than a value
						// built from the Duration type, so its format is fixed in this string.
						ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Tracking/StoryBoard/CycleTime/Duration", DefaultValue = "2 Months" };
						return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
	}
}
