/*
 * Wraps an Allocation asset whose Asset is a Scope. The Asset relation or the second constructor
 * supplies a ScopeAllocationSource, and the asset token, parent token and closed-state properties
 * all read through it. Children gathered from the Children relation form the tree that Flatten
 * walks. The second constructor builds an allocation from a source and the parent allocation's
 * asset token without any query.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("Allocation")]
    public class ScopeAllocation : DTO, IAllocation
    {
        private ScopeAllocationSource _asset;

        public ScopeAllocation()
        {
        }
        public ScopeAllocation(ScopeAllocationSource asset, string parentAllocationAssetOidToken)
        {
            _asset = asset;
            ParentAllocationAssetOidToken = parentAllocationAssetOidToken;
        }

        [Relation("Asset", typeof(ScopeAllocationSource))]
        public IEnumerable<ScopeAllocationSource> AssetRelation
        {
            // Only the first related source is kept. An empty relation leaves _asset null, and the
            // asset-facing properties then throw on access.
            set { _asset = value.FirstOrDefault(); }
        }

        [Relation("Children", typeof(ScopeAllocation))]
        public IEnumerable<IAllocation> Children
        {
            get
            {
                return _children;
            }
            set
            {
                // Assigning appends rather than replaces, so repeated assignments add to the same
                // list.
                _children.AddRange(value);
            }
        }

        private readonly IList<IAllocation> _children = new List<IAllocation>();

        public string AssetParentOidToken { get { return _asset.ParentOidToken; } }

        public string AllocationOidToken
        {
            get { return OidToken; }
            set { OidToken = value; }
        }

        public string AssetOidToken { get { return _asset.AssetOidToken; } }

        public bool AssetIsClosed
        {
            get { return _asset.AssetIsClosed; }
            set { _asset.AssetIsClosed = value; }
        }

        public AllocationAction Action { get; set; }

        [AttributeDefinition("Parent.Asset")]
        public string ParentAllocationAssetOidToken { get; set; }
    }
}
