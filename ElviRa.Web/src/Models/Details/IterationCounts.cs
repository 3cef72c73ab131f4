/*
 * Counts the work items, links and attachments of an iteration, whose asset type here is Timebox.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	[AssetType("Timebox")]
	public class IterationCounts : DTO {
		/// <summary>
		/// The second filter after the semicolon also drops items whose project (Scope) is Dead, so
		/// a live story in a dead project is left out of the count.
		/// </summary>
		[AttributeDefinition("Workitems:Story[AssetState!='Dead';Scope.AssetState!='Dead'].@Count")]
		public int StoriesCount { get; set; }

		[AttributeDefinition("Workitems:Defect[AssetState!='Dead';Scope.AssetState!='Dead'].@Count")]
		public int DefectCount { get; set; }

		[AttributeDefinition("Workitems:TestSet[AssetState!='Dead';Scope.AssetState!='Dead'].@Count")]
		public int TestSetCount { get; set; }

		[AttributeDefinition("Workitems:Task[AssetState!='Dead';Scope.AssetState!='Dead'].@Count")]
		public int TaskCount { get; set; }

		[AttributeDefinition("Workitems:Test[AssetState!='Dead';Scope.AssetState!='Dead'].@Count")]
		public int TestCount { get; set; }

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount { get; set; }

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }
	}
}
