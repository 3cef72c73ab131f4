/*
 * Scope asset shape for release planning. Aggregate attributes sum epic swag, value and risk, plus
 * primary workitem estimates, over the scope's workitems that are not Dead. The derived flags
 * classify the bucket from those values.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class BucketDto : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope].Swag.@Sum")]
        public double? EpicTotalSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope].Value.@Sum")]
        public double? EpicTotalValue { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope].Risk.@Sum")]
        public double? EpicTotalRisk { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Scope=$Scope].Estimate.@Sum")]
        public double? BacklogEstimate { get; set; }

        /// <summary>
        /// Open swag excludes epics whose effective state is Closed, while the totals above exclude
        /// only Dead ones.
        /// </summary>
        [AttributeDefinition("Workitems:Epic[EffectiveAssetState!=\"Closed\";Scope=$Scope].Swag.@Sum")]
        public double? EpicOpenSwag { get; set; }

        /// <summary>
        /// Counts epics and primary workitems together. Unlike the sums it is not nullable, so
        /// HasWorkitems can compare it directly.
        /// </summary>
        [AttributeDefinition(@"Workitems[AssetType='Epic','PrimaryWorkitem';AssetState!='Dead'].@Count")]
        public double AssignedAssets { get; set; }

        public bool HasWorkitems { get { return AssignedAssets > 0; } }

        [AttributeDefinition("TargetEstimate")]
        public double? TargetEstimate { get; set; }

        [AttributeDefinition("TargetSwag")]
        public double? TargetSwag { get; set; }

        [AttributeDefinition]
        public Oid PlanningLevel { get; set; }

        /// <summary>
        /// A target exists when either the estimate target or the swag target has a value.
        /// </summary>
        public bool HasTarget { get { return TargetEstimate.HasValue || TargetSwag.HasValue; } }

        public bool WorkitemsAreUnestimated
        {
            // True only when there is at least one workitem and all four sums are null. For
            // example, AssignedAssets 3 with every sum null gives true, while a BacklogEstimate of
            // 0 still has a value and gives false.
            get { return HasWorkitems && !EpicTotalRisk.HasValue && !EpicTotalValue.HasValue && !BacklogEstimate.HasValue && !EpicTotalSwag.HasValue; }
        }
    }
}
