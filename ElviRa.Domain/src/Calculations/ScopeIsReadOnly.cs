/*
 * Marks a scope read-only when its asset state is Dead or higher, or when CanUpdate is false;
 * either condition alone is enough.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeIsReadOnly : IAttributeCalculation {
        private IAttributeDefinition _assetstate, _canupdate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
            _canupdate = assetType.GetAttributeDefinition("CanUpdate");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // The comparison uses the enum's byte values, so the order of the AssetState values
            // decides which states count as Dead or beyond.
            return Predicate.Or(
                Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Dead),
                Predicate.NotExpression(ctx.GetExpression(_canupdate)));
        }
    }
}
