/*
 * Counts the open projects using a schedule, its iterations (Timeboxes), links and attachments;
 * projects are filtered on Closed, the rest on Dead.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	[AssetType("Schedule")]
	public class ScheduleCounts : DTO {
		[AttributeDefinition("ScheduledScopes[AssetState!='Closed'].@Count")]
		public int ProjectsCount { get; set; }

		[AttributeDefinition("Timeboxes[AssetState!='Dead'].@Count")]
		public int IterationsCount { get; set; }

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount { get; set; }

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }
	}
}
