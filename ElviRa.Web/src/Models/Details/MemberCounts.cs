/*
 * For Member assets, declares counts of a member's links, attachments, projects, groups, and owned
 * or customered items. Links and attachments drop 'Dead' assets; every other count drops those
 * whose AssetState is 'Closed'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Member")]
    public class MemberCounts : DTO
    {
        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }

        [AttributeDefinition("Scopes[AssetState!='Closed'].@Count")]
        public int ProjectMembershipCount { get; set; }

        [AttributeDefinition("MemberLabels[AssetState!='Closed'].@Count")]
        public int MemberGroupsCount { get; set; }

        /// <summary>
        /// Stories, defects and test sets all come from the one OwnedWorkitems relation, split by
        /// the :Story, :Defect and :TestSet type qualifiers.
        /// </summary>
        [AttributeDefinition("OwnedWorkitems:Story[AssetState!='Closed'].@Count")]
        public int OwnedStoriesCount { get; set; }

        [AttributeDefinition("OwnedScopes[AssetState!='Closed'].@Count")]
        public int OwnedProjectsCount { get; set; }

        [AttributeDefinition("OwnedWorkitems:Defect[AssetState!='Closed'].@Count")]
        public int OwnedDefectsCount { get; set; }

        [AttributeDefinition("OwnedWorkitems:TestSet[AssetState!='Closed'].@Count")]
        public int OwnedTestSetsCount { get; set; }

        [AttributeDefinition("CustomeredStories[AssetState!='Closed'].@Count")]
        public int CustomeredStoriesCount { get; set; }
    }
}
