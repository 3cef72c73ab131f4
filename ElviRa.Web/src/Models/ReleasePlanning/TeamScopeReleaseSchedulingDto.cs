/*
 * Describes a Scope asset for release scheduling. It gives the scope's name, begin date, optional
 * end date and duration. It also sums the estimate and Swag of non-Dead work with no team
 * (Team=''), split by effective state. UnscheduledTeamWorkAdapter builds its row from these
 * unscheduled sums, and both adapters pass the whole object to their progress bars through
 * IRelativeHtmlProgressBarContentDto. ScopeTeamPerformance sums a team's goal business value
 * within a scope.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class TeamScopeReleaseSchedulingDto : DTO, IRelativeHtmlProgressBarContentDto
    {
        [AttributeDefinition()]
        public string Name { get; set; }

        [AttributeDefinition()]
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// Nullable, so a scope may have no end date; the scheduled adapter passes this straight to
        /// the overlap calculation.
        /// </summary>
        [AttributeDefinition()]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// When this is null, the scheduled adapter leaves both team capacities null.
        /// </summary>
        [AttributeDefinition("Duration")]
        public Duration ScopeDuration { get; set; }

        /// <summary>
        /// Sums all non-Dead teamless workitems without a state filter, unlike the three
        /// state-split sums below.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead';Team=''].Estimate.@Sum")]
        public double? CurrentScopeUnscheduledPrimaryWorkItemTotalEstimate { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';AssetState!='Dead';Team=''].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemClosedEstimate { get; set; }
        
        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Active';AssetState!='Dead';Team=''].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemActiveEstimate { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Future';AssetState!='Dead';Team=''].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemFutureEstimate { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Closed';AssetState!='Dead';Team=''].Swag.@Sum")]
        public double? UnscheduledEpicClosedSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Active';AssetState!='Dead';Team=''].Swag.@Sum")]
        public double? UnscheduledEpicActiveSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[EffectiveAssetState='Future';AssetState!='Dead';Team=''].Swag.@Sum")]
        public double? UnscheduledEpicFutureSwag { get; set; }
    }
    [AssetType("Scope")]
    public class ScopeTeamPerformance : DTO
    {
        /// <summary>
        /// Planned value leaves out stretch goals, but assessed value below counts all non-Deleted
        /// goals, so the two sums can cover different goal sets.
        /// </summary>
        [AttributeDefinition("Goals[Team=$Team;Stretch='False';AssetState!='Deleted'].PlannedBusinessValue.@Sum")]
        public double? PlannedBusinessValue { get; set; }

        [AttributeDefinition("Goals[Team=$Team;AssetState!='Deleted'].AssessedBusinessValue.@Sum")]
        public double? AssessedBusinessValue { get; set; }

    }
}
