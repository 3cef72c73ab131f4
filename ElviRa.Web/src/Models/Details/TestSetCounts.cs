/*
 * Holds a TestSet's scope and counts of its owners, tests, dependencies in both directions, goals,
 * links and attachments. Each count is taken from an attribute path that drops Dead assets before
 * counting.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("TestSet")]
    public class TestSetCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        /// <summary>
        /// Test children here drop Dead assets, whereas StoryCounts drops only Deleted ones for its
        /// test children.
        /// </summary>
        [AttributeDefinition("Children:Test[AssetState!='Dead'].@Count")]
        public int TestsCount { get; set; }

        [AttributeDefinition("Dependencies[AssetState!='Dead'].@Count")]
        public int UpstreamDependenciesCount { get; set; }

        [AttributeDefinition("Dependants[AssetState!='Dead'].@Count")]
        public int DownstreamDependenciesCount { get; set; }

        /// <summary>
        /// Asks for a distinct count, so a goal reached along more than one path is counted once.
        /// </summary>
        [AttributeDefinition("ParentMeAndUp.Goals[AssetState!='Dead'].@DistinctCount")]
        public int GoalsCount { get; set; }

        [AttributeDefinition("SuperMeAndUp.Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("SuperMeAndUp.Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
