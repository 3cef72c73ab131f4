/*
 * A trackable story whose amounts read from its own open and closed estimates, mapped through
 * separate properties.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class TrackableStory : TrackableAsset
    {
		#pragma warning disable
        public override double? Remaining { get { return StoryRemaining; } }

        public override double? Completed { get { return StoryCompleted; } }
		#pragma warning restore

		[AttributeDefinition("PrimaryWorkitem.OpenEstimate")]
		public double? StoryRemaining { get; set; }

		[AttributeDefinition("PrimaryWorkitem.ClosedEstimate")]
		public double? StoryCompleted { get; set; }
		
    }
}
