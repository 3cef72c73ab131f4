/*
 * For RegressionSuite assets, declares counts of regression tests, test sets, links and
 * attachments that are not 'Dead'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionSuite")]
    public class RegressionSuiteCounts : DTO
    {
        /// <summary>
        /// Scope is read through the suite's RegressionPlan rather than from an attribute of the
        /// suite itself.
        /// </summary>
        [AttributeDefinition("RegressionPlan.Scope")]
        public Oid Scope { get; set; }

        [AttributeDefinition("RegressionTests[AssetState!='Dead'].@Count")]
        public int RegressionTestsCount { get; set; }

        [AttributeDefinition("TestSets[AssetState!='Dead'].@Count")]
        public int TestSetsCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
