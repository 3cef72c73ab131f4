/*
 * Carries the regression suite's identifier and flags, each bound to the named asset attribute.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("RegressionSuite")]
    public class RegressionSuiteActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        /// <summary>
        /// Filled from an attribute expression that counts only the TestSets whose IsDeleted is
        /// False.
        /// </summary>
        [AttributeDefinition("TestSets[IsDeleted='False'].@Count")]
        public int TestSetCount { get; set; }
    }
}
