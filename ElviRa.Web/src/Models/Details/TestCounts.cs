/*
 * Holds a Test's scope and its counts of owners, links and attachments, each taken from the
 * matching relation after dropping assets in the Dead state.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Test")]
    public class TestCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
