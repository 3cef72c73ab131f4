/*
 * Describes a Team asset loaded for release scheduling. Its query-backed properties sum the team's
 * primary workitem estimates and epic Swag in $Scope, split by effective state into Closed, Active
 * and Future. The Name, IsClosed and target velocity and Swag fields are read directly from the
 * team. ScheduledTeamWorkAdapter copies these values and turns the targets into capacity for the
 * scope.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Team")]
    public class TeamReleaseSchedulingDto : DTO
    {
        [AttributeDefinition()]
        public string Name { get; set; }

        [AttributeDefinition()]
        public bool IsClosed { get; set; }
        
        /// <summary>
        /// The three state-filtered sums are kept separate so each state can appear as its own
        /// segment. Their total, with nulls as 0, is the team's work in this scope.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope].Estimate.@Sum")]
        public double? PrimaryWorkItemClosedEstimate { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Active';Scope=$Scope].Estimate.@Sum")]
        public double? PrimaryWorkItemActiveEstimate { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Future';Scope=$Scope].Estimate.@Sum")]
        public double? PrimaryWorkItemFutureEstimate { get; set; }

        /// <summary>
        /// Capacity is derived only when both the period and the value are present.
        /// </summary>
        [AttributeDefinition()]
        public Duration TargetVelocityPeriod { get; set; }

        [AttributeDefinition()]
        public double? TargetVelocityValue { get; set; }

        /// <summary>
        /// Counts only epics that are not Closed, whereas the Swag sums below include closed epics.
        /// </summary>
        [AttributeDefinition("Workitems:Epic[EffectiveAssetState!='Closed';Scope=$Scope].@Count")]
        public double? EpicCount { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Closed';Scope=$Scope].Swag.@Sum")]
        public double? EpicClosedSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Active';Scope=$Scope].Swag.@Sum")]
        public double? EpicActiveSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Future';Scope=$Scope].Swag.@Sum")]
        public double? EpicFutureSwag { get; set; }

        [AttributeDefinition()]
        public Duration TargetSwagPeriod { get; set; }
        [AttributeDefinition()]
        public double? TargetSwagValue { get; set; }

        /// <summary>
        /// Unlike the other properties, it carries no AttributeDefinition.
        /// </summary>
        public IList<TeamOtherAssignedWorkScopesDto> OtherWork { get; set; }
    }
}
