/*
 * Lets a value stream be deleted only when CanUpdate is true and no linked release outside the
 * Deleted state exists.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ValueStreamIsDeletable : IAttributeCalculation {
        private IAttributeDefinition _canUpdate;
        private IAttributeDefinition _releases;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _canUpdate = assetType.GetAttributeDefinition("CanUpdate");
            // Enum string concatenation inserts the member name, producing a filter on AssetState
            // not equal to 'Deleted'.
            _releases = assetType.GetAttributeDefinition("Releases[AssetState!='" + AssetState.Deleted + "']");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // The releases attribute is cast to a subquery, and NotExists passes when it returns
            // no rows.
            return Predicate.And(ctx.GetExpression(_canUpdate), Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_releases)));
        }
    }
}
