/*
 * A trackable defect whose remaining and completed amounts map to its open and closed estimates.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class Defect : TrackableAsset
    {        
        [AttributeDefinition("PrimaryWorkitem.OpenEstimate")]
        public override double? Remaining { get; set; }

        [AttributeDefinition("PrimaryWorkitem.ClosedEstimate")]
        public override double? Completed { get; set; }

    }
}
