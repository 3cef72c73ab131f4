using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	/// <summary>
	/// Counts for the tabs of a goal detail page.
	/// </summary>
	[AssetType("Goal")]
	public class GoalCounts : DTO {
		[AttributeDefinition()] // do not contain any attributes to pull, this is for security checks as numerical fields cannot be used here
		public Oid Scope { get; set; }

		/// <summary>
		/// Projects targeting the goal, filtered on Closed rather than Dead.
		/// </summary>
		[AttributeDefinition("TargetedBy[AssetState!='Closed'].@Count")]
		public int TargetInProjectCount { get; set; }

		[AttributeDefinition("Workitems:Theme[AssetState!='Dead'].@Count")]
		public int WorkitemsThemesCount { get; set; }

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount { get; set; }

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }

		[AttributeDefinition("Workitems:Epic[AssetState!='Dead'].@Count")]
		public int WorkitemsEpicsCount { get; set; }

		[AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].@Count")]
		public int WorkitemsPrimaryworkitemsCount { get; set; }
	}
}
