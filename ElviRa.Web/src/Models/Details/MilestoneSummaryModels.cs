/*
 * Gives milestone summaries their data: MilestoneCounts reads counts of links, attachments and
 * planned-completion items whose AssetState is not Dead, and MilestoneRelationsViewModel holds a
 * relation view for each of those groups plus expressions.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Milestone")]
    public class MilestoneCounts : DTO
    {
        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }
        
        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
        
        [AttributeDefinition("PlannedCompletionOf[AssetState!='Dead'].@Count")]
        public int PlannedCompletionOfCount { get; set; }
    }

    public class MilestoneRelationsViewModel
    {
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        /// <summary>
        /// Expressions has no matching count in MilestoneCounts.
        /// </summary>
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel PlannedCompletionOfItems { get; set; }
    }
}
