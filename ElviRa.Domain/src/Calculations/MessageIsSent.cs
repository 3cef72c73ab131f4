/*
 * Treats a message as sent once any receipt row exists for it, turning the Receipts relation
 * subquery into an EXISTS test.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MessageIsSent : IAttributeCalculation {
        private IAttributeDefinition _receipts;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _receipts = assetType.GetAttributeDefinition("Receipts");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // No receipts gives false; the sent state is derived, not stored.
            return Predicate.Exists((SubqueryExpression) ctx.GetExpression(_receipts));
        }
    }
}
