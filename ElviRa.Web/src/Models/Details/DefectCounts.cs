/*
 * Holds the tallies shown on a Defect's detail page, each integer filled from the query path in
 * its AttributeDefinition. The paths skip members in a Dead or Closed state and end in @Count or
 * @DistinctCount, so a number is asked for rather than the related items. RequestsCount and
 * LinksCount are not fetched themselves; each adds two fetched counts, so both parts must be
 * loaded for the sum to be right.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	[AssetType("Defect")]
	public class DefectCounts : DTO {
		[AttributeDefinition()] // do not contain any attributes to pull, this is for security checks as numerical fields cannot be used here
		public Oid Scope { get; set; }

		[AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
		public int OwnersCount { get; set; }

		[AttributeDefinition("Children:Task[AssetState!='Deleted'].@Count")]
		public int TaskCount { get; set; }

		[AttributeDefinition("Children:Test[AssetState!='Deleted'].@Count")]
		public int TestCount { get; set; }

		[AttributeDefinition("Dependencies[AssetState!='Dead'].@Count")]
		public int UpstreamDependenciesCount { get; set; }

		[AttributeDefinition("Dependants[AssetState!='Dead'].@Count")]
		public int DownstreamDependenciesCount { get; set; }

		[AttributeDefinition("Issues[AssetState!='Dead'].@Count")]
		public int IssuesCount { get; set; }
		
		[AttributeDefinition("BlockingIssues[AssetState!='Dead'].@Count")]
		public int BlockingIssuesCount { get; set; }

		[AttributeDefinition("AffectedPrimaryWorkitems[AssetState!='Dead'].@Count")]
		public int BreaksWorkitemsCount { get; set; }

		[AttributeDefinition("AffectedByDefects[AssetState!='Dead'].@Count")]
		public int BrokenByDefectsCount { get; set; }

		[AttributeDefinition("Requests[AssetState!='Dead'].@Count")]
		public int OwnRequestsCount { get; set; }

		/// <summary>
		/// Counts requests on any epic above the defect (SuperAndUp narrowed to Epic), which
		/// RequestsCount adds to the defect's own requests.
		/// </summary>
		[AttributeDefinition("SuperAndUp:Epic.Requests[AssetState!='Dead'].@Count")]
		public int InheritedRequestsCount { get; set; }

		/// <summary>
		/// Carries no AttributeDefinition and only adds the two fetched counts, e.g. 2 own requests
		/// and 3 inherited from epics give 5.
		/// </summary>
		public int RequestsCount {
			get { return OwnRequestsCount + InheritedRequestsCount; }
		}
		
		[AttributeDefinition("ChangeSets[AssetState!='Dead'].@Count")]
		public int ChangeSetsCount { get; set; }

		[AttributeDefinition("ParentMeAndUp.Goals[AssetState!='Dead'].@DistinctCount")]
		// NOTE: must be having Distinct Count, because of particulat case where there are both resolved primary workitem (with Goals) and Defect itself 
		public int GoalsCount { get; set; }
		
		[AttributeDefinition("FoundInBuildRuns[AssetState!='Dead'].@Count")]
		public int FoundInBuildRunsCount { get; set; }
		
		/// <summary>
		/// The name and the path differ: the value counts CompletedInBuildRuns that are not in the
		/// Closed state.
		/// </summary>
		[AttributeDefinition("CompletedInBuildRuns[AssetState!='Closed'].@Count")]
		public int LastAffectedBuildRunsCount { get; set; }

		/// <summary>
		/// Walks from each open change set to its open build runs, and DistinctCount makes a build
		/// run reached through two change sets count once.
		/// </summary>
		[AttributeDefinition("ChangeSets[AssetState!='Closed'].BuildRuns[AssetState!='Closed'].@DistinctCount")] 
		public int IncludedInBuildRunsCount { get; set; }

		[AttributeDefinition("SuperMeAndUp.Links[AssetState!='Dead'].@Count")]
		public int SuperMeAndUpLinksCount { get; set; }

		[AttributeDefinition("Requests[AssetState!='Dead'].Links[AssetState!='Dead'].@Count")]
		public int RequestsLinksCount { get; set; }

		/// <summary>
		/// Adds links on the defect and the assets above it (SuperMeAndUp) to links on its
		/// requests, e.g. 4 + 1 = 5.
		/// </summary>
		public int LinksCount {
			get { return SuperMeAndUpLinksCount + RequestsLinksCount; }
		}
		
		[AttributeDefinition("SuperMeAndUp.Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get; set; }

		[AttributeDefinition("SplitTo[AssetState!='Dead'].@Count")]
		public int SplitToDefectsCount {get; set; }
	}
}
