/*
 * Maps a test set asset with its scope, timebox and environment and their names, plus two values
 * drawn from child tests whose AssetState is not 'Dead': their count and their status oids.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("TestSet")]
    public class TestSet : DTO {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        public string Description { get; set; }

        public string SuiteOidToken { get; set; }

        /// <summary>
        /// Nullable, so a set with no estimate holds null rather than zero.
        /// </summary>
        public double? Estimate { get; set; }

        [AttributeDefinition("Scope")]
        public string ScopeOidToken { get; set; }

        [AttributeDefinition("Timebox")]
        public string TimeboxOidToken { get; set; }

        [AttributeDefinition("Timebox.Name")]
        public string TimeboxDisplayName { get; set; }

        [AttributeDefinition("Environment.Name")]
        public string EnvironmentDisplayName { get; set; }

        [AttributeDefinition("Environment")]
        public string EnvironmentOidToken { get; set; }

        [AttributeDefinition("Environment.IsInactive")]
        public bool EnvironmentIsInactive { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("Children:Test[AssetState!='Dead'].@Count")]
        public int TestCount { get; set; }

        [AttributeDefinition("Children:Test[AssetState!='Dead'].Status")]
        public IEnumerable<Oid> ActualTestStatuses { get; set; }

        /// <summary>
        /// Statuses has no attribute path, unlike ActualTestStatuses above.
        /// </summary>
        public IList<TestStatus> Statuses { get; set; }
    }
}
