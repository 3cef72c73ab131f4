/*
 * Computes a bundle's read-only flag from its asset state alone. Initialize must run first so that
 * GetExpression has the state attribute to compare.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    /// <summary>
    /// Read-only depends on state alone: at 192 or above; update rights play no part.
    /// </summary>
    public class BundleIsReadOnly : IAttributeCalculation {
        private IAttributeDefinition _assetstate;
        
        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // GreaterOrEqual means a state exactly at Dead already counts as read-only, as does
            // every higher state.
            return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Dead);
        }
    }
}
