/*
 * Describes a regression test asset: static tokens name its core attributes, a few properties are
 * bound to asset attributes and the rest are plain properties. A small request type carries the
 * plan ID, name and description for creating a regression suite.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    [AssetType("RegressionTest")]
    public class RegressionTest {
        /// <summary>
        /// Each token is the asset type, a dot, then the attribute name; they are fixed strings,
        /// not derived from the properties below.
        /// </summary>
        public static readonly string NameToken = "RegressionTest.Name";
        public static readonly string NumberToken = "RegressionTest.Number";
        public static readonly string DescriptionToken = "RegressionTest.Description";
        public static readonly string EstimateToken = "RegressionTest.Estimate";
        public static readonly string ReferenceToken = "RegressionTest.Reference";
        public static readonly string OwnerToken = "RegressionTest.Owner";

        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        public string Description { get; set; }
        public string Scope { get; set; }

        [AttributeDefinition]
        public IList TaggedWith { get; set; }

        public List<Member> Owners { get; set; }

        public string TeamOid { get; set; }
        public string TeamDisplayName { get; set; }
        
        public string Category { get; set; }

        public string StatusOid { get; set; }
        public string StatusDisplayName { get; set; }

        public string Number { get; set; }
        
        public string Setup { get; set; }
        
        public string Inputs { get; set; }
        
        public string Steps { get; set; }
        
        public string ExpectedResults { get; set; }
        
        public string Reference { get; set; }
        
        /// <summary>
        /// Bound to the asset's IsInactive attribute, so the property name and the attribute name
        /// differ.
        /// </summary>
        [AttributeDefinition("IsInactive")]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDeleted { get; set; }
    }

    public class CreateRegressionSuiteRequest {
        public string PlanID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
