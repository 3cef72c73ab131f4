/*
 * Declares the counts and relation groups shown on an Issue detail page. IssueCounts fills each
 * integer from its AttributeDefinition path, skipping Dead members, and derives LinksCount by
 * adding the direct and request link counts. IssueRelationsViewModel holds one RelationViewModel
 * per related group, matching a count in IssueCounts for every group except Expressions.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details {
	[AssetType("Issue")]
	public class IssueCounts : DTO {
		[AttributeDefinition()] // do not contain any attributes to pull, this is for security checks as numerical fields cannot be used here
		public Oid Scope { get; set; }

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int DirectLinksCount { get; set; }

		[AttributeDefinition("Requests[AssetState!='Dead'].Links[AssetState!='Dead'].@Count")]
		public int RequestsLinksCount { get; set; }

		/// <summary>
		/// Plain sum with no attribute of its own, e.g. 2 direct links and 3 links on the issue's
		/// requests give 5.
		/// </summary>
		public int LinksCount {
			get { return DirectLinksCount + RequestsLinksCount; }
		}
		
		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }

		
		/// <summary>
		/// The paths from here on start with Issue., unlike the relative ones above; a type after a
		/// colon, as in PrimaryWorkitems:Story, narrows the count to that asset type.
		/// </summary>
		[AttributeDefinition("Issue.BlockedEpics[AssetState!='Dead'].@Count")]
		public int EpicsBlocked { get; set; }

		[AttributeDefinition("Issue.PrimaryWorkitems:Story[AssetState!='Dead'].@Count")]
		public int StoriesToResolveCount { get; set; }

		[AttributeDefinition("Issue.PrimaryWorkitems:Defect[AssetState!='Dead'].@Count")]
		public int DefectsToResolveCount { get; set; }

		[AttributeDefinition("Issue.BlockedPrimaryWorkitems:Story[AssetState!='Dead'].@Count")]
		public int StoriesBlocked { get; set; }

		[AttributeDefinition("Issue.BlockedPrimaryWorkitems:Defect[AssetState!='Dead'].@Count")]
		public int DefectsBlockedCount { get; set; }

		[AttributeDefinition("Issue.BlockedPrimaryWorkitems:TestSet[AssetState!='Dead'].@Count")]
		public int TestSetsBlockedCount { get; set; }

		[AttributeDefinition("Issue.Requests[AssetState!='Dead'].@Count")]
		public int RequestsCount { get; set; }

		[AttributeDefinition("Issue.Retrospectives[AssetState!='Dead'].@Count")]
		public int RetrospectivesCount { get; set; }
	}

	/// <summary>
	/// Links and RequestsLinks stay separate groups here, although IssueCounts folds their two
	/// counts into one LinksCount.
	/// </summary>
	public class IssueRelationsViewModel {
		public RelationViewModel EpicsBlocked { get; set; }
		public RelationViewModel StoriesToResolve { get; set; }
		public RelationViewModel StoriesBlocked { get; set; }
		public RelationViewModel DefectsToResolve { get; set; }
		public RelationViewModel DefectsBlocked { get; set; }
		public RelationViewModel TestSetsBlocked { get; set; }
		public RelationViewModel Requests { get; set; }
		public RelationViewModel Retrospectives { get; set; }
		public RelationViewModel Links { get; set; }
		public RelationViewModel RequestsLinks { get; set; }
		public RelationViewModel Attachments { get; set; }
		public RelationViewModel Expressions { get; set; }
	}
}
