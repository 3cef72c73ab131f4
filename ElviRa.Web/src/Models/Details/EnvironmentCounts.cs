/*
 * For Environment assets, declares the owning Scope and a count of related test sets whose
 * AssetState is not 'Dead'.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Environment")]
    public class EnvironmentCounts : DTO
    {
        [AttributeDefinition]
        public Oid Scope { get; set; }

        [AttributeDefinition("TestSets[AssetState!='Dead'].@Count")]
        public int TestSetsCount { get; set; }
    }
}
