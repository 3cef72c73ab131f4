/*
 * Tells whether the requester can both update a subscription and is its subscriber, ANDing the
 * CanUpdate attribute with a test that Subscriber equals the instigator.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class SubscriptionCanUpdateAndIsSubscriber : IAttributeCalculation {
        private IAttributeDefinition _canupdate;
        private IAttributeDefinition _subscriber;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _canupdate = assetType.GetAttributeDefinition("CanUpdate");
            _subscriber = assetType.GetAttributeDefinition("Subscriber");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return GetPredicate(ctx);
        }

        /// <summary>
        /// Virtual so subclasses can change or wrap the predicate; GetExpression returns whatever
        /// this produces.
        /// </summary>
        protected virtual Predicate GetPredicate(ICalculationContext ctx) {
            return Predicate.And(
                ctx.GetExpression(_canupdate), 
                Predicate.Equal(ctx.GetExpression(_subscriber), ctx.Instigator));
        }
    }
}
