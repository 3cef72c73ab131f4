/*
 * For Retrospective assets, declares the Scope plus counts of issues, identified stories, links
 * and attachments. Each count excludes related assets whose AssetState is 'Dead'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Retrospective")]
    public class RetrospectiveCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("Issues[AssetState!='Dead'].@Count")]
        public int IssuesCount { get; set; }

        [AttributeDefinition("IdentifiedStories[AssetState!='Dead'].@Count")]
        public int IdentifiedStoriesCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
