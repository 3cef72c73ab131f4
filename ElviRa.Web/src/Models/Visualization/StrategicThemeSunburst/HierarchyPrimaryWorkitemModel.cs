/*
 * Leaf of the sunburst hierarchy: a primary workitem with its nullable Estimate.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Visualization.StrategicThemeSunburst
{
    [AssetType("PrimaryWorkitem")]
    public class HierarchyPrimaryWorkitemModel : BaseAssetWithWorkitemNumber
    {
        [AttributeDefinition(new[] { "Estimate" })]
        public double? Estimate { get; set; }
    }
}
