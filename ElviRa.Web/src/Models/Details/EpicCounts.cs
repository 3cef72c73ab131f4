/*
 * For Epic assets, declares the attribute paths that give the per-relation counts on an epic's
 * detail page, along with its Scope and AssetState. Most paths count related assets and drop those
 * whose AssetState is 'Dead'. A few match AssetState '200' instead. LinksCount is the only value
 * with no AttributeDefinition: it is derived from two fetched counts.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Epic")]
    public class EpicCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        [AttributeDefinition("BlockingIssues[AssetState!='Dead'].@Count")]
        public int BlockingIssuesCount { get; set; }

        [AttributeDefinition("ParentMeAndUp.Goals[AssetState!='Dead'].@DistinctCount")]
        public int GoalsCount { get; set; }

        [AttributeDefinition("Subs:Story[AssetState!='Dead'].@Count")]
        public int StoriesCount { get; set; }

        /// <summary>
        /// Uses the same Subs:Story path as StoriesCount, but keeps only AssetState '200' instead
        /// of excluding 'Dead'.
        /// </summary>
        [AttributeDefinition("Subs:Story[AssetState='200'].@Count")]
        public int TemplateStoriesCount { get; set; }

        [AttributeDefinition("Subs:Defect[AssetState!='Dead'].@Count")]
        public int DefectsCount { get; set; }

        [AttributeDefinition("Subs:TestSet[AssetState!='Dead'].@Count")]
        public int TestSetsCount { get; set; }

        [AttributeDefinition("Subs:Epic[AssetState!='Dead'].@Count")]
        public int EpicsCount { get; set; }

        [AttributeDefinition("Dependencies[AssetState!='Dead'].@Count")]
        public int UpstreamDependenciesCount { get; set; }

        [AttributeDefinition("Dependants[AssetState!='Dead'].@Count")]
        public int DownstreamDependenciesCount { get; set; }

        [AttributeDefinition("SuperMeAndUp.Links[AssetState!='Dead'].@Count")]
        public int SuperMeAndUpLinksCount { get; set; }

        [AttributeDefinition("Requests[AssetState!='Dead'].Links[AssetState!='Dead'].@Count")]
        public int RequestsLinksCount { get; set; }

        /// <summary>
        /// Computed on read from two fetched counts. For example, 3 links up the SuperMeAndUp chain
        /// plus 2 on live requests gives 5.
        /// </summary>
        public int LinksCount { get { return SuperMeAndUpLinksCount + RequestsLinksCount; } }

        [AttributeDefinition("SuperMeAndUp.Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }

        /// <summary>
        /// The filter joins two conditions with '|'. A test counts if it is not 'Dead' or if its
        /// AssetState is '200'.
        /// </summary>
        [AttributeDefinition("Children:Test[AssetState!='Dead'|AssetState='200'].@Count")]
        public int EpicTestCount { get; set; }

        [AttributeDefinition("SuperMeAndUp:Epic.Requests[AssetState!='Dead'].@Count")]
        public int EpicRequestCount { get; set; }

        [AttributeDefinition("SpurredRequests[AssetState!='Dead'].@Count")]
        public int EpicSpurredRequestCount { get; set; }

        [AttributeDefinition("SplitTo[AssetState!='Dead'].@Count")]
        public int SplitToEpicsCount { get; set; }

        [AttributeDefinition("Subs:Epic[AssetState='200'].@Count")]
        public int TemplateEpicsCount { get; set; }
    }
}
