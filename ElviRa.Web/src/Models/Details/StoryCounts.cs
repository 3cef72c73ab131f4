/*
 * Gathers the relation counts for a Story. Each integer property is filled from an
 * AttributeDefinition path that walks a relation, filters it by asset state and counts what
 * remains. Two computed properties add pairs of these counts, so both parts must be loaded for the
 * totals to be right. Scope is loaded as a raw Oid beside the counts.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Story")]
    public class StoryCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        /// <summary>
        /// Task and test children drop only Deleted assets, while most counts below drop Dead ones
        /// and the build run counts drop Closed ones.
        /// </summary>
        [AttributeDefinition("Children:Task[AssetState!='Deleted'].@Count")]
        public int TaskCount { get; set; }

        [AttributeDefinition("Children:Test[AssetState!='Deleted'].@Count")]
        public int TestCount { get; set; }
        
        [AttributeDefinition("Dependencies[AssetState!='Dead'].@Count")]
        public int UpstreamDependenciesCount { get; set; }

        [AttributeDefinition("Dependants[AssetState!='Dead'].@Count")]
        public int DownstreamDependenciesCount { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        [AttributeDefinition("Issues[AssetState!='Dead'].@Count")]
        public int IssuesCount { get; set; }

        [AttributeDefinition("BlockingIssues[AssetState!='Dead'].@Count")]
        public int BlockingIssuesCount { get; set; }

        [AttributeDefinition("Requests[AssetState!='Dead'].@Count")]
        public int OwnRequestsCount { get; set; }

        public int RequestsCount
        {
            // Adds the story's own requests to those counted through the SuperAndUp:Epic path; for
            // 2 own and 3 inherited requests this returns 5.
            get { return OwnRequestsCount + InheritedRequestsCount; }
        }

        [AttributeDefinition("SuperAndUp:Epic.Requests[AssetState!='Dead'].@Count")]
        public int InheritedRequestsCount { get; set; }

        [AttributeDefinition("AffectedByDefects[AssetState!='Dead'].@Count")]
        public int AffectedByDefectsCount { get; set; }
        
        [AttributeDefinition("ChangeSets[AssetState!='Dead'].@Count")]
        public int ChangeSetsCount { get; set; }

        /// <summary>
        /// Asks for a distinct count, so a goal reached along more than one path is counted once.
        /// </summary>
        [AttributeDefinition("ParentMeAndUp.Goals[AssetState!='Dead'].@DistinctCount")]
        public int GoalsCount { get; set; }

        [AttributeDefinition("CompletedInBuildRuns[AssetState!='Closed'].@Count")]
        public int LastAffectedBuildRunsCount { get; set; }

        /// <summary>
        /// Counts build runs that are not Closed, reached through change sets that are not Closed;
        /// the distinct count keeps a run shared by several change sets from counting twice.
        /// </summary>
        [AttributeDefinition("ChangeSets[AssetState!='Closed'].BuildRuns[AssetState!='Closed'].@DistinctCount")]
        public int AffectedBuildRunsCount { get; set; }

        [AttributeDefinition("SuperMeAndUp.Links[AssetState!='Dead'].@Count")]
        public int SuperMeAndUpLinksCount { get; set; }

        /// <summary>
        /// Counts live links that sit on live requests of this story.
        /// </summary>
        [AttributeDefinition("Requests[AssetState!='Dead'].Links[AssetState!='Dead'].@Count")]
        public int RequestsLinksCount { get; set; }

        public int LinksCount
        {
            // Adds the links counted on the SuperMeAndUp path to the links on live requests; with
            // 4 and 1 this returns 5.
            get { return SuperMeAndUpLinksCount + RequestsLinksCount; }
        }

        [AttributeDefinition("SuperMeAndUp.Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }

        [AttributeDefinition("SplitTo[AssetState!='Dead'].@Count")]
        public int SplitToStoriesCount { get; set; }
    }
}
