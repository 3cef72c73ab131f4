/*
 * For RegressionPlan assets, declares the Scope plus counts of suites, their test sets, links and
 * attachments, each skipping 'Dead' assets.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionPlan")]
    public class RegressionPlanCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("RegressionSuites[AssetState!='Dead'].@Count")]
        public int RegressionSuitesCount { get; set; }

        /// <summary>
        /// Counts test sets across the plan's suites. Test sets under a 'Dead' suite are left out
        /// as well, even when they are live.
        /// </summary>
        [AttributeDefinition("RegressionSuites[AssetState!='Dead'].TestSets[AssetState!='Dead'].@Count")]
        public int TestSetsCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
