/*
 * Builds a Boolean attribute calculation that is true when an asset's AssetState equals Deleted;
 * Initialize must run first to resolve the AssetState definition that GetExpression reads.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Calculations
{
    /// <summary>
    /// True exactly when AssetState equals 255.
    /// </summary>
    public class IsDeleted: IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        
        public AttributeType ResultType { get { return AttributeType.Boolean; } }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // The enum is cast to byte, just as IsDeletable does for its comparison.
            return Predicate.Equal(ctx.GetExpression(_assetstate), (byte)AssetState.Deleted); 
        }
    }
}
