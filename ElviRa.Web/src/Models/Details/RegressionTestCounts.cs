/*
 * For RegressionTest assets, declares the Scope plus counts of suites, owners, links and
 * attachments. Each count leaves out related assets whose AssetState is 'Dead'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionTest")]
    public class RegressionTestCounts : DTO
    {
        /// <summary>
        /// Read as a plain attribute, unlike RegressionSuiteCounts, which reaches Scope through its
        /// plan.
        /// </summary>
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("RegressionSuites[AssetState!='Dead'].@Count")]
        public int RegressionSuiteCount { get; set; }

        [AttributeDefinition("Owners[AssetState!='Dead'].@Count")]
        public int OwnersCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }
}
