/*
 * Regression suite DTO. Name, description, number, plan token and plan scope come from attributes.
 * Owner, estimate, reference, tests, counts, flags and status summary are plain properties with no
 * attribute mapping. The static tokens name suite attributes with their asset prefix, and the
 * ambit is derived from the plan's scope Oid.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using ElviRa.Retrieval;
using ElviRa.Visibility;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using Ambit = ElviRa.Web.Visibility.Ambit;

namespace ElviRa.Web.Models
{
    [AssetType("RegressionSuite")]
    public class RegressionSuite : DTO, WithAmbit
    {
        public static readonly string NameToken = "RegressionSuite.Name";
        public static readonly string NumberToken = "RegressionSuite.Number";
        public static readonly string DescriptionToken = "RegressionSuite.Description";
        public static readonly string EstimateToken = "RegressionSuite.Estimate";
        public static readonly string ReferenceToken = "RegressionSuite.Reference";
        public static readonly string OwnerToken = "RegressionSuite.Owner";
        /// <summary>
        /// Counts distinct environments across the suite's test sets whose AssetState is not Dead.
        /// </summary>
        public static readonly string EnvironmentCountToken = "RegressionSuite.TestSets[AssetState!='Dead'].Environment.@DistinctCount";

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Number is read from the ID attribute.
        /// </summary>
        [AttributeDefinition("ID")]
        public string Number { get; set; }

        [AttributeDefinition("RegressionPlan")]
        public string PlanOidToken { get; set; }

        public string OwnerOidToken { get; set; }
        public string OwnerDisplayName { get; set; }
        public decimal? Estimate { get; set; }
        public string Reference { get; set; }
        public List<string> RegressionTests { get; set; }
        public bool IsReadOnly { get; set; }
        public string PlanScopeOidToken { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// True when TestSetCount is 1 or more; zero, or a negative value, reads as having no test
        /// sets.
        /// </summary>
        public bool HasTestSets => TestSetCount > 0;
        public int TestSetCount { get; set; }
        public TestStatusSummary TestStatusSummary { get; set; }
        public int EnvironmentCount { get; set; }

        [ScriptIgnore]
        public Ambit Ambit => PlanScopeOid != null ? new ElviRa.Web.Visibility.ScopeAmbit(PlanScopeOid) : null;

        [ScriptIgnore]
        [AttributeDefinition("RegressionPlan.Scope")]
        public Oid PlanScopeOid { get; set; }
    }
}
