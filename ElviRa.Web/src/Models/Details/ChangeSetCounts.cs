/*
 * For ChangeSet assets, declares attribute paths that count related primary workitems, build runs,
 * links and attachments. Each count leaves out related assets whose AssetState is 'Dead'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("ChangeSet")]
    public class ChangeSetCounts : DTO
    {
        [AttributeDefinition("PrimaryWorkitems[AssetState!='Dead'].@Count")]
        public int PrimaryWorkItemsCount { get; set; }

        [AttributeDefinition("BuildRuns[AssetState!='Dead'].@Count")]
        public int BuildRunsCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
