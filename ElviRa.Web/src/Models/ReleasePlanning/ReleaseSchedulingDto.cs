/*
 * Extends the bucket aggregates with closed epic swag, primary workitem total, closed and open
 * estimates, and the scope's schedule: begin date, optional end date and duration.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class ReleaseSchedulingDto : BucketDto, IRelativeHtmlProgressBarContentDto
    {
        [AttributeDefinition("Workitems:Epic[EffectiveAssetState=\"Closed\";Scope=$Scope].Swag.@Sum")]
		public double? EpicClosedSwag { get; set; }

		/// <summary>
		/// Unlike BacklogEstimate, these three primary workitem sums carry no Scope=$Scope filter.
		/// </summary>
		[AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].Estimate.@Sum")]
		public double? PrimaryWorkItemTotalEstimate { get; set; }

		[AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].ClosedEstimate.@Sum")]
		public double? PrimaryWorkItemClosedEstimate { get; set; }

		[AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].OpenEstimate.@Sum")]
		public double? PrimaryWorkItemOpenEstimate { get; set; }

		/// <summary>
		/// BeginDate is required, while EndDate is nullable.
		/// </summary>
		[AttributeDefinition]
		public DateTime BeginDate { get; set; }

		[AttributeDefinition]
		public DateTime? EndDate { get; set; }

		[AttributeDefinition]
		public Duration Duration { get; set; }
    }
}
