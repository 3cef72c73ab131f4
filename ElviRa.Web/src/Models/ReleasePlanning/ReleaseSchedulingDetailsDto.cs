/*
 * Describes the figures a release-planning view needs for one Scope asset. Each attributed
 * property is filled from a query expression over that scope's non-Dead epics, stories, defects
 * and test sets. Some of these properties count items, some sum their Swag or Estimate, and some
 * count only the items whose Swag or Estimate is empty or set. The computed string properties turn
 * the "with" counts into percentages of the totals.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Extensions;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class ReleaseSchedulingDetailsDto : DTO
    {
        /// <summary>
        /// Sums Swag across every non-Dead epic, whatever its state, which differs from the
        /// per-state sums on the team DTO.
        /// </summary>
        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope].Swag.@Sum")]
        public double? EpicOpenSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope].@Count")]
        public double? EpicCount { get; set; }

        /// <summary>
        /// Swag="" counts epics whose Swag is empty, and Swag!="" counts those where it is set, so
        /// the two filters split the epics by whether Swag has a value.
        /// </summary>
        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope;Swag=\"\"].@Count")]
        public double? EpicWithNoSwag { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!=\"Dead\";Scope=$Scope;Swag!=\"\"].@Count")]
        public double? EpicWithSwag { get; set; }

        /// <summary>
        /// Nullable division gives null if either count is null. A zero EpicCount gives NaN (0/0)
        /// or infinity rather than throwing. For example, 3 epics with Swag out of 4 gives 0.75
        /// before formatting.
        /// </summary>
        public string EpicPercentWithSwag { get { return (EpicWithSwag / EpicCount).ToPercentage(); } }

        [AttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope].@Count")]
        public double? StoryCount { get; set; }

        [AttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope].Estimate.@Sum")]
        public double? StoryEstimate { get; set; }

        [AttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope;Estimate=\"\"].@Count")]
        public double? StoryWithNoEstimate { get; set; }

        [AttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope;Estimate!=\"\"].@Count")]
        public double? StoryWithEstimate { get; set; }

        /// <summary>
        /// Follows the same rule as the epic percentage: null if either count is null, and no
        /// exception on a zero StoryCount.
        /// </summary>
        public string StoryPercentWithEstimate { get { return (StoryWithEstimate / StoryCount).ToPercentage(); } }

        [AttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope].@Count")]
        public double? DefectCount { get; set; }

        [AttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope].Estimate.@Sum")]
        public double? DefectEstimate { get; set; }

        [AttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope;Estimate=\"\"].@Count")]
        public double? DefectWithNoEstimate { get; set; }

        [AttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope;Estimate!=\"\"].@Count")]
        public double? DefectWithEstimate { get; set; }

        public string DefectPercentWithEstimate { get { return (DefectWithEstimate / DefectCount).ToPercentage(); } }

        [AttributeDefinition("Workitems:TestSet[AssetState!=\"Dead\";Scope=$Scope].@Count")]
        public double? TestSetCount { get; set; }

        [AttributeDefinition("Workitems:TestSet[AssetState!=\"Dead\";Scope=$Scope].Estimate.@Sum")]
        public double? TestSetEstimate { get; set; }

        [AttributeDefinition("Workitems:TestSet[AssetState!=\"Dead\";Scope=$Scope;Estimate=\"\"].@Count")]
        public double? TestSetWithNoEstimate { get; set; }

        [AttributeDefinition("Workitems:TestSet[AssetState!=\"Dead\";Scope=$Scope;Estimate!=\"\"].@Count")]
        public double? TestSetWithEstimate { get; set; }

        /// <summary>
        /// Applies the same percentage rule to test sets, dividing TestSetWithEstimate by
        /// TestSetCount.
        /// </summary>
        public string TestSetPercentWithEstimate { get { return (TestSetWithEstimate / TestSetCount).ToPercentage(); } }
    }
    /// <summary>
    /// Adds no attributes to DTO; the Scope AssetType mapping is all that sets it apart.
    /// </summary>
    [AssetType("Scope")]
    public class ScopeOid : DTO { }
}
