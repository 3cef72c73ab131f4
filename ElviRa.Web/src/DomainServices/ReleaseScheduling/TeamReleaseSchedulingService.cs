/*
 * Builds the per-team rows and hover texts for release scheduling within one team scope.
 * GetTeamListing loads the teams that have live work in the scope, the scope itself, and, for each
 * team, its other open scopes that have an end date. It wraps them as adapters: one unscheduled
 * adapter for the scope, followed by one scheduled adapter per team. It then scales every
 * adapter's progress bars against the largest value in the list. GetTeamBarHovers turns one
 * adapter into two dictionaries of hover lines, one for story estimates and one for swag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Models.ReleasePlanning;
using ElviRa.Web.Util;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices.ReleaseScheduling
{
	public class TeamReleaseSchedulingService : ITeamReleaseSchedulingService
	{
		private readonly IMappingBuilder _mappingBuilder;
		private readonly ILocalizer _localizer;
		private readonly IUserSettingsService _userSettingsService;
		private readonly ITimeProvider _time;

		public TeamReleaseSchedulingService(IMappingBuilder mappingBuilder,
											ILocalizer localizer,
											IUserSettingsService userSettingsService,
											ITimeProvider time)
		{
			_mappingBuilder = mappingBuilder;
			_localizer = localizer;
			_userSettingsService = userSettingsService;
			_time = time;
		}

		/// <summary>
		/// Returns null when the token matches no scope. Otherwise the first element is always the
		/// unscheduled adapter.
		/// </summary>
		public IList<ITeamWorkAdapter> GetTeamListing(string teamScopeOidToken)
		{
			// Selects teams that have at least one work item in this scope whose AssetState is not
			// Dead, with the scope passed as the $Scope filter context.
			var assignedToTeamScope = _mappingBuilder.For<TeamReleaseSchedulingDto>()
				.Where("Workitems[AssetState!='Dead'].Scope", teamScopeOidToken)
				.WithFilterContext("$Scope", teamScopeOidToken)
				.Retrieve();

			var selectedTeamInformation = _mappingBuilder.For<TeamScopeReleaseSchedulingDto>()
				.Where("ID", teamScopeOidToken)
				.Retrieve();

			var selectedTeam = selectedTeamInformation.FirstOrDefault();

			if (selectedTeam == null)
			{
				return null;
			}

			// Keyed by team Oid token. Dictionary.Add throws if the same team token comes back
			// twice from the retrieval.
			var scopeOtherAssignedWork = new Dictionary<string, IList<TeamOtherAssignedWorkScopesDto>>();
			foreach (var team in assignedToTeamScope)
			{
				// Runs one query per team. It finds open scopes other than the selected one that
				// have an EndDate, with the team set as the $Team filter context.
				var otherAssignedWork = _mappingBuilder.For<TeamOtherAssignedWorkScopesDto>()
					.WhereNot("ID", teamScopeOidToken)
					.WhereNotClosed()
					.WhereExists("EndDate")
					.WithFilterContext("$Team", team.OidToken)
					.Retrieve();

				scopeOtherAssignedWork.Add(team.OidToken, otherAssignedWork);
			}

			var result = new List<ITeamWorkAdapter>();

			var unscheduledAdapter = new UnscheduledTeamWorkAdapter(selectedTeam, _localizer, _userSettingsService, _time);
			result.Add(unscheduledAdapter);

			// The indexer lookup finds every dto, because the loop above added an entry for each
			// team in assignedToTeamScope.
			result.AddRange(assignedToTeamScope.Select(dto => new ScheduledTeamWorkAdapter(dto,
			                                                                               selectedTeam,
			                                                                               scopeOtherAssignedWork[dto.OidToken],
			                                                                               _localizer,
			                                                                               _userSettingsService,
			                                                                               _time)).ToList()
			                );

			// Runs after the unscheduled adapter and all scheduled adapters are in the list,
			// because scaling uses the maximum across all of them.
			ConfigureTeamProgressBars(result);

			return result;
		}

		/// <summary>
		/// An adapter whose OidToken is "NULL" gets only the title (without a name prefix), future,
		/// active and closed lines. Target, total, remaining capacity, other and days-remaining
		/// lines are added only for real teams.
		/// </summary>
		public Tuple<Dictionary<string, string>, Dictionary<string, string>> GetTeamBarHovers(ITeamWorkAdapter adapter, IUserSettingsService userSettings)
		{
			bool isNullTeam = adapter.OidToken == "NULL";

			Dictionary<string, string> estimateHover = new Dictionary<string, string>();
			Dictionary<string, string> swagHover = new Dictionary<string, string>();

			// These titles are used for accessibility reasons to make sure the hovers are spoken
			estimateHover.Add("title", (isNullTeam ? "" : adapter.Name + " ") + _localizer.Resolve("Story Estimate"));
			swagHover.Add("title", (isNullTeam ? "" : adapter.Name + " ") + _localizer.Resolve("Swag"));

			if (!isNullTeam)
			{
				// Without a scope end date, the target line shows the "Unavailable" text instead
				// of a capacity number.
				if (!adapter.ScopeEndDate.HasValue)
				{
					estimateHover.Add("target", string.Format("{0}: {1}", _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Estimate"), _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Estimate'Unavailable")));
					swagHover.Add("target", string.Format("{0}: {1}", _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Swag"), _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Swag'Unavailable")));
				}
				else
				{
					// F2 prints two decimals, so a capacity of 12.5 shows as "12.50", and a
					// missing capacity shows as 0.00.
					estimateHover.Add("target", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Estimate"), adapter.TeamCapacityForScope.GetValueOrDefault()));
					swagHover.Add("target", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Target'Swag"), adapter.TeamSwagCapacityForScope.GetValueOrDefault()));
				}
			}

			if (!isNullTeam)
			{
				estimateHover.Add("total", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'TotalEstimate"), adapter.CurrentScopeEstimate));
				swagHover.Add("total", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'TotalSwag"), adapter.CurrentScopeSwag));

				estimateHover.Add("remainingCapacity", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Remaining"), adapter.RemainingEstimateCapacity));
				swagHover.Add("remainingCapacity", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Remaining"), adapter.RemainingSwagCapacity));
			}

			estimateHover.Add("future", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Future"), adapter.PrimaryWorkItemFutureEstimate.GetValueOrDefault()));
			swagHover.Add("future", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Future"), adapter.EpicFutureSwag.GetValueOrDefault()));

			estimateHover.Add("active", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Active"), adapter.PrimaryWorkItemActiveEstimate.GetValueOrDefault()));
			swagHover.Add("active", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Active"), adapter.EpicActiveSwag.GetValueOrDefault()));

			estimateHover.Add("closed", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Closed"), adapter.PrimaryWorkItemClosedEstimate.GetValueOrDefault()));
			swagHover.Add("closed", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Closed"), adapter.EpicClosedSwag.GetValueOrDefault()));

			if (!isNullTeam)
			{
				estimateHover.Add("other", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Other'Estimate"), adapter.GetOtherScopePrimaryWorkItemTotalEstimate().GetValueOrDefault()));
				swagHover.Add("other", string.Format("{0}: {1:F2}", _localizer.Resolve("ScheduleBucket'Team'Hover'Other'Swag"), adapter.GetOtherScopeEpicTotalSwag().GetValueOrDefault()));

				if (adapter.ScopeEndDate.HasValue)
				{
					// Uses the userSettings argument's ShowWeekends rather than the injected
					// _userSettingsService.
					var totalAndPastDays = TotalAndPastDays.Of(adapter.ScopeBeginDate, _time.LocalNow, adapter.ScopeEndDate.Value, userSettings.ShowWeekends);
					// Clamps at zero, so a scope whose end date has passed, for example
					// RemainingDays of -3, shows 0 days left.
					var daysRemaining = Math.Max(totalAndPastDays.RemainingDays, 0);
					// The resolved DaysLeft text serves as the format string, with the day count
					// filling its {0}.
					estimateHover.Add("daysRemaining", string.Format(_localizer.Resolve("ScheduleBucket'DaysLeft"), daysRemaining));
					swagHover.Add("daysRemaining", string.Format(_localizer.Resolve("ScheduleBucket'DaysLeft"), daysRemaining));
				}
			}
			return new Tuple<Dictionary<string, string>, Dictionary<string, string>>(estimateHover, swagHover);
		}

		/// <summary>
		/// Both bar kinds share one scale, taken from the largest MaxSwag or MaxEstimate of any
		/// adapter. Max does not fail on an empty list here because GetTeamListing always adds the
		/// unscheduled adapter first.
		/// </summary>
		private static void ConfigureTeamProgressBars(List<ITeamWorkAdapter> teams)
		{
			var maxValue = teams.Max(x => Math.Max(x.MaxSwag, x.MaxEstimate));
			SetRelativeBarSizes(teams, maxValue);
		}

		private static void SetRelativeBarSizes(IList<ITeamWorkAdapter> teams, double maxValue)
		{
			teams.ForEach(team =>
				{
					// Example: with maxValue 40, MaxEstimate 10 gives 0.25. When every value is 0,
					// 0/0 gives NaN, so the percentage is set to 0 instead.
					team.EstimateProgressBar.RelativePercentage = double.IsNaN(team.MaxEstimate/maxValue) ? 0 : team.MaxEstimate/maxValue;
					team.SwagProgressBar.RelativePercentage = double.IsNaN(team.MaxSwag/maxValue) ? 0 : team.MaxSwag/maxValue;
				});
		}
	}
}
