/*
 * RequestCounts fills the tallies on a Request's detail page from the paths in its
 * AttributeDefinitions, skipping Dead members, and RequestRelationsViewModel carries one
 * RelationViewModel per related group.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	[AssetType("Request")]
	public class RequestCounts : DTO {
		[AttributeDefinition()] // do not contain any attributes to pull, this is for security checks as numerical fields cannot be used here
		public Oid Scope { get; set; }

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount { get; set; }

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }

		/// <summary>
		/// Stories and defects both come from Request.PrimaryWorkitems, split by the type after the
		/// colon, so a primary workitem of another type is counted by neither.
		/// </summary>
		[AttributeDefinition("Request.PrimaryWorkitems:Story[AssetState!='Dead'].@Count")]
		public int StoriesGeneratedCount { get; set; }

		[AttributeDefinition("Request.PrimaryWorkitems:Defect[AssetState!='Dead'].@Count")]
		public int DefectsGeneratedCount { get; set; }

		[AttributeDefinition("Request.Issues[AssetState!='Dead'].@Count")]
		public int IssuesGeneratedCount { get; set; }

		[AttributeDefinition("Request.Epics[AssetState!='Dead'].@Count")]
		public int EpicsGeneratedCount { get; set; }
	}

	/// <summary>
	/// Each group matches a RequestCounts property except Expressions, which has no count.
	/// </summary>
	public class RequestRelationsViewModel {
		public RelationViewModel EpicsGenerated { get; set; }
		public RelationViewModel StoriesGenerated { get; set; }
		public RelationViewModel DefectsGenerated { get; set; }
		public RelationViewModel IssuesGenerated { get; set; }
		public RelationViewModel Links { get; set; }
		public RelationViewModel Attachments { get; set; }
		public RelationViewModel Expressions { get; set; }
	}
}
