/*
 * Maps a Timebox asset onto scheduling fields through attribute definitions: its name, dates and
 * duration, and four sums of primary work item estimates for work with no team in the scope
 * context, split by effective state.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling
{
    [AssetType("Timebox")]
    public class TeamTimeboxIterationSchedulingDto : DTO
    {
        [AttributeDefinition]
        public string Name { get; set; }
        [AttributeDefinition]
        public DateTime BeginDate { get; set; }
        [AttributeDefinition]
        public DateTime EndDate { get; set; }
        [AttributeDefinition]
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Reads the asset's Duration attribute under a different property name.
        /// </summary>
        [AttributeDefinition("Duration")]
        public Duration ScopeDuration { get; set; }
        /// <summary>
        /// Sums estimates of primary work items that are not Dead, have an empty team and sit in
        /// $ScopeContext, across all states. The three sums below each add one EffectiveAssetState
        /// filter.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead';Team='';Scope=$ScopeContext].Estimate.@Sum")]
        public double? CurrentScopeUnscheduledPrimaryWorkItemTotalEstimate { get; set; }
        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';AssetState!='Dead';Team='';Scope=$ScopeContext].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemClosedEstimate { get; set; }
        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Active';AssetState!='Dead';Team='';Scope=$ScopeContext].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemActiveEstimate { get; set; }
        [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Future';AssetState!='Dead';Team='';Scope=$ScopeContext].Estimate.@Sum")]
        public double? UnscheduledPrimaryWorkItemFutureEstimate { get; set; }
    }
}
