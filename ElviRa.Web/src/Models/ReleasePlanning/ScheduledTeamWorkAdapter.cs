/*
 * Builds one team's row of release-scheduling figures for a single scope. The constructor copies
 * the team's closed, active and future estimate and Swag sums and the scope dates. From the team's
 * target velocity and target Swag, scaled to the scope's length, it derives capacity. It then
 * takes maxima and builds the two progress bars. Work the team holds in other scopes is prorated
 * by how many days those scopes overlap this one, and counts against capacity. The constructor's
 * order matters: dates and targets must be set before capacity, capacity before maxima, and maxima
 * before the progress bars, because each step reads the earlier results.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ReleasePlanning
{
    public class ScheduledTeamWorkAdapter : TeamWorkAdapterBase, ITeamWorkAdapter
    {
        /// <summary>
        /// Holds the team's work in other scopes. Sum throws on a null list, so callers must pass a
        /// list; an empty list adds nothing.
        /// </summary>
        private readonly IList<TeamOtherAssignedWorkScopesDto> _otherWork;

        public ScheduledTeamWorkAdapter(
            TeamReleaseSchedulingDto teamDto,
            TeamScopeReleaseSchedulingDto scopeDto,
            IList<TeamOtherAssignedWorkScopesDto> otherWorkForTeam,
            Util.ILocalizer localizer,
            DomainServices.IUserSettingsService userSettingsService,
            ITimeProvider time)
        {
            OidToken = teamDto.OidToken;
            Name = teamDto.Name;
            IsClosed = teamDto.IsClosed;
            _otherWork = otherWorkForTeam;

            PrimaryWorkItemClosedEstimate = teamDto.PrimaryWorkItemClosedEstimate;
            PrimaryWorkItemActiveEstimate = teamDto.PrimaryWorkItemActiveEstimate;
            PrimaryWorkItemFutureEstimate = teamDto.PrimaryWorkItemFutureEstimate;
            EpicClosedSwag = teamDto.EpicClosedSwag;
            EpicActiveSwag = teamDto.EpicActiveSwag;
            EpicFutureSwag = teamDto.EpicFutureSwag;
            CurrentScopeEstimate = TeamWorkAdapterHelper.CalculateCurrentScopeProgress(teamDto.PrimaryWorkItemClosedEstimate, teamDto.PrimaryWorkItemActiveEstimate, teamDto.PrimaryWorkItemFutureEstimate);
            CurrentScopeSwag = TeamWorkAdapterHelper.CalculateCurrentScopeProgress(teamDto.EpicClosedSwag, teamDto.EpicActiveSwag, teamDto.EpicFutureSwag);
            // Set before CalculateMax, because GetMultiplier reads ScopeBeginDate and ScopeEndDate
            // while the other-scope totals are summed.
            ScopeBeginDate = scopeDto.BeginDate;
            ScopeEndDate = scopeDto.EndDate;
            ScopeOid = scopeDto.OidToken;
            // The target period and value must be assigned before CalculateTeamCapacity, which
            // reads them.
            TargetVelocityPeriod = teamDto.TargetVelocityPeriod;
            TeamTargetVelocity = teamDto.TargetVelocityValue;
            EpicCount = teamDto.EpicCount;
            TargetSwagPeriod = teamDto.TargetSwagPeriod;
            TargetSwagValue = teamDto.TargetSwagValue;
            // Capacity has to exist before CalculateMax, since each maximum compares total work
            // against capacity.
            CalculateTeamCapacity(scopeDto.ScopeDuration);
            CalculateMax();
            // The progress bars use MaxEstimate, MaxSwag and the capacities, so they are built
            // last.
            InitializeEstimateProgressBar(teamDto, scopeDto, localizer, userSettingsService, time);
            InitializeSwagProgressBar(teamDto, scopeDto, localizer, userSettingsService, time);
        }

        public string Name { get; private set; }

        public bool IsClosed { get; private set; }

        public string HoverUrl
        {
            get
            {
                // The resolver is looked up from the service locator on every read rather than
                // stored.
                var resolver = Locator.Resolve<IUrlResolver>();
                return resolver.HoverPath(OidToken);
            }
        }

        public double? PrimaryWorkItemClosedEstimate { get; private set; }

        public double? PrimaryWorkItemActiveEstimate { get; private set; }

        public double? PrimaryWorkItemFutureEstimate { get; private set; }

        public double CurrentScopeEstimate { get; private set; }

        public double CurrentScopeSwag { get; private set; }

        public System.DateTime ScopeBeginDate { get; private set; }

        public System.DateTime? ScopeEndDate { get; private set; }

        public override string ScopeOid { get; protected set; }

        public double MaxEstimate { get; private set; }
        public double MaxSwag { get; private set; }

        public Duration TargetSwagPeriod { get; private set; }
        public double? TargetSwagValue { get; private set; }
        public double? EpicActiveSwag { get; private set; }
        public double? EpicFutureSwag { get; private set; }
        public double? EpicClosedSwag { get; private set; }

        public double? EpicCount { get; private set; }

        public override string OidToken { get; protected set; }

        public double RemainingEstimateCapacity
        {
            get
            {
                // Deducts this scope's work and the prorated other-scope work from capacity,
                // counting nulls as 0, and clamps the result at zero. For example, capacity 40
                // minus 10 closed, 5 active, 15 future and 6 other leaves 4; with 12 other work it
                // would be -2, returned as 0. A null capacity always yields 0.
                var remainingEstimateCapacity = (TeamCapacityForScope ?? 0) - ((PrimaryWorkItemFutureEstimate ?? 0) + (PrimaryWorkItemActiveEstimate ?? 0) + (PrimaryWorkItemClosedEstimate ?? 0) + (GetOtherScopePrimaryWorkItemTotalEstimate() ?? 0));
                return remainingEstimateCapacity > 0 ? remainingEstimateCapacity : 0d;
            }
        }

        public double RemainingSwagCapacity
        {
            get
            {
                var remainingSwagCapacity = (TeamSwagCapacityForScope ?? 0) - ((EpicFutureSwag ?? 0) + (EpicActiveSwag ?? 0) + (EpicClosedSwag ?? 0) + (GetOtherScopeEpicTotalSwag() ?? 0));
                return remainingSwagCapacity > 0 ? remainingSwagCapacity : 0d;
            }
        }

        /// <summary>
        /// Gives the fraction of the other scope's length, in whole days, that overlaps this scope.
        /// It is the overlapping days divided by that scope's own day count.
        /// </summary>
        private double GetMultiplier(TeamOtherAssignedWorkScopesDto o)
        {
            var overlap = Util.IntervalCalculator.OverlappingDays(ScopeBeginDate, ScopeEndDate, o.BeginDate, o.EndDate);
            // A release that begins and ends on the same day gives a duration of zero, so it
            // contributes no share here.
            var duration = (o.EndDate - o.BeginDate).Days;
            if (duration == 0)
                return 0d;

            return overlap / duration;
        }

        public double? GetOtherScopePrimaryWorkItemTotalEstimate()
        {
            // Adds up each other scope's AssignedEstimate scaled by its overlap multiplier; an
            // empty list sums to 0.
            return _otherWork.Sum(s =>
            {
                double multiplier = GetMultiplier(s);
                return s.AssignedEstimate * multiplier;
            });
        }

        public double? GetOtherScopeEpicTotalSwag()
        {
            // Works like the estimate total, but scales AssignedSwag.
            return _otherWork.Sum(s =>
            {
                var multiplier = GetMultiplier(s);
                return s.AssignedSwag * multiplier;
            });
        }

        public Duration TargetVelocityPeriod { get; private set; }
        public double? TeamTargetVelocity { get; private set; }

        /// <summary>
        /// Set only by CalculateTeamCapacity in the constructor. Assigning it later does not
        /// recompute MaxEstimate or the progress bars, which were fixed at construction.
        /// </summary>
        public double? TeamCapacityForScope { get; set; }

        public double? TeamSwagCapacityForScope { get; set; }

        public DomainServices.ITeamWorkProgressBar EstimateProgressBar { get; private set; }

        public DomainServices.ITeamWorkProgressBar SwagProgressBar { get; private set; }

        /// <summary>
        /// The explicit interface members return the same bars as the public properties.
        /// </summary>
        DomainServices.ITeamWorkProgressBar ITeamWorkAdapter.EstimateProgressBar
        {
            get { return EstimateProgressBar; }
        }

        DomainServices.ITeamWorkProgressBar ITeamWorkAdapter.SwagProgressBar
        {
            get { return SwagProgressBar; }
        }

        private void CalculateMax()
        {
             // Each maximum is the larger of all work counted for the team (this scope plus
             // prorated other scopes) and its capacity, so the bar scale fits both. Work of 36
             // against capacity 40 gives 40; work of 50 gives 50.
             MaxEstimate = System.Math.Max((PrimaryWorkItemClosedEstimate ?? 0) + 
                                           (PrimaryWorkItemActiveEstimate ?? 0) + 
                                           (PrimaryWorkItemFutureEstimate ?? 0) + 
                                           (GetOtherScopePrimaryWorkItemTotalEstimate() ?? 0),
                                           TeamCapacityForScope ?? 0);
             MaxSwag = System.Math.Max((EpicClosedSwag ?? 0) + 
                                       (EpicActiveSwag ?? 0) + 
                                       (EpicFutureSwag ?? 0) + 
                                       (GetOtherScopeEpicTotalSwag() ?? 0), 
                                       TeamSwagCapacityForScope ?? 0);
        }

        /// <summary>
        /// Divides the target per period by the period's days, then multiplies by the scope's days.
        /// For example, a velocity of 20 over 14 days in a 28-day scope gives 40. If the duration,
        /// value or period is null, the capacity stays null. A zero-day period gives infinity or
        /// NaN, since the division is floating-point.
        /// </summary>
        private void CalculateTeamCapacity(Duration scopeDuration)
        {
            if (scopeDuration != null)
            {
                if (TeamTargetVelocity != null && TargetVelocityPeriod != null)
                {
                    TeamCapacityForScope = (TeamTargetVelocity / TargetVelocityPeriod.Days) * scopeDuration.Days;
                }
            }
            if (scopeDuration != null)
            {
                 if (TargetSwagValue != null && TargetSwagPeriod != null)
                {
                    TeamSwagCapacityForScope = (TargetSwagValue / TargetSwagPeriod.Days) * scopeDuration.Days;
                }
            }
        }

        private void InitializeEstimateProgressBar(TeamReleaseSchedulingDto teamDto, TeamScopeReleaseSchedulingDto scopeDto, Util.ILocalizer localizer, DomainServices.IUserSettingsService userSettingsService, ITimeProvider time)
        {
            // A known capacity becomes a target marker scaled against MaxEstimate; otherwise a
            // default indicator is used. The prorated other-scope total is passed to the bar
            // separately from this scope's three state sums.
            var targetIndicator = TeamCapacityForScope != null
                                      ? new DomainServices.TargetIndicator(TeamCapacityForScope.Value, MaxEstimate)
                                      : new DomainServices.TargetIndicator();
            EstimateProgressBar = new DomainServices.ScheduledTeamWorkProgressBar(teamDto.PrimaryWorkItemClosedEstimate, teamDto.PrimaryWorkItemActiveEstimate, teamDto.PrimaryWorkItemFutureEstimate, GetOtherScopePrimaryWorkItemTotalEstimate() ?? 0, scopeDto, MaxEstimate, targetIndicator, localizer, userSettingsService, time);
        }

        private void InitializeSwagProgressBar(TeamReleaseSchedulingDto teamDto, TeamScopeReleaseSchedulingDto scopeDto, Util.ILocalizer localizer, DomainServices.IUserSettingsService userSettingsService, ITimeProvider time)
        {
            // Mirrors the estimate bar, using Swag capacity, MaxSwag and the other-scope Swag
            // total.
            var targetIndicator = TeamSwagCapacityForScope != null
                                      ? new DomainServices.TargetIndicator(TeamSwagCapacityForScope.Value, MaxSwag)
                                      : new DomainServices.TargetIndicator();
            SwagProgressBar = new DomainServices.ScheduledTeamWorkProgressBar(teamDto.EpicClosedSwag, teamDto.EpicActiveSwag, teamDto.EpicFutureSwag, GetOtherScopeEpicTotalSwag() ?? 0, scopeDto, MaxSwag, targetIndicator, localizer, userSettingsService, time);
        }
    }
}
