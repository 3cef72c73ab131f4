/*
 * Reads only the Name attribute of a RegressionSuite asset.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("RegressionSuite")]
    public class RegressionSuiteName : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
