/*
 * Reports a message as sendable only when it has not been sent yet and has at least one recipient.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MessageCanBeSent : IAttributeCalculation {
        private IAttributeDefinition _hasBeenSent;
        private IAttributeDefinition _recipients;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _hasBeenSent = assetType.GetAttributeDefinition("IsSent");
            _recipients = assetType.GetAttributeDefinition("Recipients");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // First conjunct, built from IsSent; since both tests are ANDed, failing it makes the
            // message unsendable even when recipients exist.
            var notSentTest = Predicate.NotAnd(ctx.GetExpression(_hasBeenSent));
            // Tests that at least one recipient exists.
            var recipientTest = Predicate.Exists((SubqueryExpression) ctx.GetExpression(_recipients));

            return Predicate.And(notSentTest, recipientTest);
        }
    }
}
