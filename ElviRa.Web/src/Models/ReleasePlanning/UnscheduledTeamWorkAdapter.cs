/*
 * Presents the scope's work that no team owns as a pseudo-team row behind the same
 * ITeamWorkAdapter interface as real teams. All figures come from the scope DTO's teamless sums.
 * It has no targets, capacity or other-scope work, so those properties keep their defaults and the
 * other-scope totals are 0. Each maximum is just the sum of the three states, and it must be
 * computed before the progress bars that take it.
 */
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ReleasePlanning
{
    public class UnscheduledTeamWorkAdapter : TeamWorkAdapterBase, ITeamWorkAdapter
    {
        public UnscheduledTeamWorkAdapter(
            TeamScopeReleaseSchedulingDto scopeDto,
            Util.ILocalizer localizer,
            DomainServices.IUserSettingsService userSettingsService,
            ITimeProvider time)
        {
            PrimaryWorkItemActiveEstimate = scopeDto.UnscheduledPrimaryWorkItemActiveEstimate;
            PrimaryWorkItemClosedEstimate = scopeDto.UnscheduledPrimaryWorkItemClosedEstimate;
            PrimaryWorkItemFutureEstimate = scopeDto.UnscheduledPrimaryWorkItemFutureEstimate;

            EpicClosedSwag = scopeDto.UnscheduledEpicClosedSwag;
            EpicFutureSwag = scopeDto.UnscheduledEpicFutureSwag;
            EpicActiveSwag = scopeDto.UnscheduledEpicActiveSwag;

            CurrentScopeEstimate = TeamWorkAdapterHelper.CalculateCurrentScopeProgress(scopeDto.UnscheduledPrimaryWorkItemClosedEstimate, scopeDto.UnscheduledPrimaryWorkItemActiveEstimate, scopeDto.UnscheduledPrimaryWorkItemFutureEstimate);
            CurrentScopeSwag = TeamWorkAdapterHelper.CalculateCurrentScopeProgress(scopeDto.UnscheduledEpicClosedSwag, scopeDto.UnscheduledEpicActiveSwag, scopeDto.UnscheduledEpicFutureSwag);
            
            ScopeBeginDate = scopeDto.BeginDate;
            ScopeEndDate = scopeDto.EndDate;
            ScopeOid = scopeDto.OidToken;

            // The row's name is a localized label taken from a resource key, not a team name.
            Name = localizer.Resolve("ScheduleBucket'Team'Unscheduled");

            // Must run before the bars are built, because they take MaxEstimate and MaxSwag.
            CalculateMaxEstimate();
            EstimateProgressBar = new DomainServices.UnscheduledTeamWorkProgressBar(
                scopeDto.UnscheduledPrimaryWorkItemClosedEstimate,
                scopeDto.UnscheduledPrimaryWorkItemActiveEstimate,
                scopeDto.UnscheduledPrimaryWorkItemFutureEstimate,
                scopeDto,
                MaxEstimate,
                localizer,
                userSettingsService,
                time);
            SwagProgressBar = new DomainServices.UnscheduledTeamWorkProgressBar(
                scopeDto.UnscheduledEpicClosedSwag,
                scopeDto.UnscheduledEpicActiveSwag,
                scopeDto.UnscheduledEpicFutureSwag,
                scopeDto,
                MaxSwag,
                localizer,
                userSettingsService,
                time);
        }

        public string Name { get; private set; }

        /// <summary>
        /// The unscheduled row is always reported as open.
        /// </summary>
        public bool IsClosed { get { return false; } }

        /// <summary>
        /// Reports the null Oid's token because this row is not a real team. Any assignment throws.
        /// </summary>
        public override string OidToken { get { return Oid.Null.Token; } protected set { throw new System.NotImplementedException(); } }

        /// <summary>
        /// No hover link, since there is no team asset to point to.
        /// </summary>
        public string HoverUrl { get { return null; } }

        public double? PrimaryWorkItemClosedEstimate { get; private set; }

        public double? PrimaryWorkItemActiveEstimate { get; private set; }

        public double? PrimaryWorkItemFutureEstimate { get; private set; }

        public double? EpicClosedSwag { get; private set; }

        public double? EpicActiveSwag { get; private set; }

        public double? EpicFutureSwag { get; private set; }

        public double CurrentScopeEstimate { get; private set; }

        /// <summary>
        /// Never assigned here, so it stays null.
        /// </summary>
        public double? EpicCount { get; private set; }

        public double CurrentScopeSwag { get; private set; }

        /// <summary>
        /// Never assigned, so it stays 0, as does RemainingEstimateCapacity.
        /// </summary>
        public double RemainingSwagCapacity { get; private set; }

        public System.DateTime ScopeBeginDate { get; private set; }

        public System.DateTime? ScopeEndDate { get; private set; }

        public override string ScopeOid { get; protected set; }

        /// <summary>
        /// Teamless work has no other scopes to prorate, so the total is always 0.
        /// </summary>
        public double? GetOtherScopePrimaryWorkItemTotalEstimate()
        {
            return 0.0d;
        }

        public double MaxEstimate { get; private set; }

        /// <summary>
        /// The target and capacity properties are never set, so they stay null.
        /// </summary>
        public Duration TargetVelocityPeriod { get; private set; }

        public double? TeamTargetVelocity { get; private set; }

        public double? TeamCapacityForScope { get; private set; }

        public double RemainingEstimateCapacity { get; private set; }

        public double? GetOtherScopeEpicTotalSwag()
        {
            return 0.0d;
        }

        public double MaxSwag { get; private set; }

        public DomainServices.ITeamWorkProgressBar EstimateProgressBar { get; private set; }

        public DomainServices.ITeamWorkProgressBar SwagProgressBar { get; private set; }

        public Duration TargetSwagPeriod { get; private set; }
        public double? TargetSwagValue { get; private set; }

        public double? TeamSwagCapacityForScope { get; private set; }

        private void CalculateMaxEstimate()
        {
            // Nulls count as 0. For example, closed 3, active 5 and a null future give a
            // MaxEstimate of 8. With no capacity to compare, the sum alone sets the bar scale.
            MaxEstimate = (PrimaryWorkItemClosedEstimate ?? 0) + (PrimaryWorkItemActiveEstimate ?? 0) + (PrimaryWorkItemFutureEstimate ?? 0);
            MaxSwag = (EpicClosedSwag ?? 0) + (EpicActiveSwag ?? 0) + (EpicFutureSwag ?? 0);
        }
    }
}
