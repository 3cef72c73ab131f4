/*
 * Declares the attributes read for one Allocation asset: its own estimate, the Asset and Budget it
 * links, its budget's allocation strategy, and two counts taken along its ParentAndUp path.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("Allocation")]
    public class AllocationDetails : DTO
    {
        [AttributeDefinition("ParentAndUp.@Count")]
        public int HierarchyCount { get; set; }

        [AttributeDefinition]
        public double? EstimateAmount { get; set; }

        /// <summary>
        /// Same path as HierarchyCount, but filtered on EstimateAmount.
        /// </summary>
        [AttributeDefinition("ParentAndUp[EstimateAmount].@Count")]
        public int HierarchyWithEstimateCount { get; set; }

        [AttributeDefinition("Budget.AllocationStrategy")]
        public string BudgetAllocationStrategy { get; set; }

        [AttributeDefinition("Asset")]
        public string Asset { get; set; }

        [AttributeDefinition("Budget")]
        public string Budget { get; set; }
    }
}
