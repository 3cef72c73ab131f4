/*
 * Release planning view of a team's work, grouped into general, level of effort, scope size, epic
 * effort and room figures. Estimates and swag each have closed, active and future parts, a
 * maximum, a progress bar, a target over a Duration and a remaining capacity. It shares its name
 * with the iteration scheduling interface, so code that imports both namespaces must qualify it.
 */
using System;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models.ReleasePlanning
{
    public interface ITeamWorkAdapter
    {
        //General
        string Name { get; }
        bool IsClosed { get; }
        string OidToken { get; }
        string HoverUrl { get; }
        double? PrimaryWorkItemClosedEstimate { get; }
        double? PrimaryWorkItemActiveEstimate { get; }
        double? PrimaryWorkItemFutureEstimate { get; }
        /// <summary>
        /// A method, unlike the other estimate parts, returning the total for other scopes.
        /// </summary>
        double? GetOtherScopePrimaryWorkItemTotalEstimate();
        double MaxEstimate { get; }

        //Level of Effort
        Duration TargetVelocityPeriod { get; }
        double? TeamTargetVelocity { get; }
        double? TeamCapacityForScope { get; }
        double RemainingEstimateCapacity { get; }
        ITeamWorkProgressBar EstimateProgressBar { get; }

        //Scope Size
        double? EpicCount { get; }
        double CurrentScopeSwag { get; }
        double CurrentScopeEstimate { get; }

        //Epic Level of Effort
        double? EpicClosedSwag { get; }
        double? EpicActiveSwag { get; }
        double? EpicFutureSwag { get; }
        double? GetOtherScopeEpicTotalSwag();
        double MaxSwag { get; }
        ITeamWorkProgressBar SwagProgressBar { get; }
        Duration TargetSwagPeriod { get; }
        double? TargetSwagValue { get; }
        double? TeamSwagCapacityForScope { get; }
        double RemainingSwagCapacity { get; }

        //RegRoom/IterationPlanning 
        DateTime ScopeBeginDate { get; }
        DateTime? ScopeEndDate { get; }
        string ScopeOid { get; } // this can be null for team room
        string PanelId { get; }
    }
}
