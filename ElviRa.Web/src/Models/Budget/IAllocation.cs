/*
 * Node in an allocation tree: each allocation names its asset, its parent allocation and its
 * pending Action, and lists its child allocations.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Budget
{
    public interface IAllocation
    {
        string AllocationOidToken { get; set; }
        string AssetOidToken { get; }
        bool AssetIsClosed { get; }
        AllocationAction Action { get; set; }
        string ParentAllocationAssetOidToken { get; set; }
        IEnumerable<IAllocation> Children { get; }
        string AssetParentOidToken { get; }
    }
}
