/*
 * Holds a Theme's scope and counts of its links, attachments, owners, child themes, stories,
 * defects, test sets and goals. Every count drops Dead assets before counting.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{

    [AssetType("Theme")]
    public class ThemeCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        [AttributeDefinition("Theme.Children:Theme[AssetState!='Dead'].@Count")]
        public int ChildThemesCount { get; set; }

        [AttributeDefinition("Theme.Children:Story[AssetState!='Dead'].@Count")]
        public int StoriesCount { get; set; }

        [AttributeDefinition("Theme.Children:Defect[AssetState!='Dead'].@Count")]
        public int DefectsCount { get; set; }

        [AttributeDefinition("Theme.Children:TestSet[AssetState!='Dead'].@Count")]
        public int TestSetsCount { get; set; }

        /// <summary>
        /// Adds a second filter, after the semicolon, that compares Workitems.ChildrenMeAndDown
        /// with $ContextOid, so this count depends on the context object supplied when the query
        /// runs.
        /// </summary>
        [AttributeDefinition("Theme.Goals[AssetState!='Dead';Workitems.ChildrenMeAndDown=$ContextOid].@Count")]
        public int GoalsCount { get; set; }
    }
}
