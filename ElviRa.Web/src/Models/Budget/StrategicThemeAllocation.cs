/*
 * An Allocation whose Asset is a strategic theme. Unlike ScopeAllocation, it is always a leaf and
 * reports no parent asset. It falls back to the null Oid token when no theme is attached.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("Allocation")]
    public class StrategicThemeAllocation : DTO, IAllocation
    {
        private StrategicThemeAllocationSource _asset;

        public StrategicThemeAllocation() { }
        public StrategicThemeAllocation(StrategicThemeAllocationSource asset, string parentAllocationAssetOidToken)
        {
            _asset = asset;
            ParentAllocationAssetOidToken = parentAllocationAssetOidToken;
        }

        [Relation("Asset", typeof(StrategicThemeAllocationSource))]
        public IEnumerable<StrategicThemeAllocationSource> AssetRelation
        {
            // Keeps the first related theme only; an empty relation leaves _asset null.
            set { _asset = value.FirstOrDefault(); }
        }

        public string AllocationOidToken
        {
            get { return OidToken; }
            set { OidToken = value; }
        }

        public string AssetOidToken
        {
            get
            {
                // Guards an allocation with no related theme, so callers get the null Oid token
                // instead of a null dereference.
                if (_asset == null)
                {
                    return Oid.Null.Token;
                }

                return _asset.AssetOidToken;
            }
        }

        public bool AssetIsClosed { get { return _asset.AssetIsClosed; } }

        public AllocationAction Action { get; set; }

        [AttributeDefinition("Parent.Asset")]
        public string ParentAllocationAssetOidToken { get; set; }

        /// <summary>
        /// Always empty, so Flatten yields a theme allocation on its own.
        /// </summary>
        public IEnumerable<IAllocation> Children
        {
            get { return Enumerable.Empty<IAllocation>(); }
        }

        /// <summary>
        /// Themes carry no parent here, so this is always the null token.
        /// </summary>
        public string AssetParentOidToken
        {
            get { return Oid.Null.Token; }
        }
    }
}
