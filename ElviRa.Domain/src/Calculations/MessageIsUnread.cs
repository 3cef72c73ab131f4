/*
 * Treats a message as unread while its SubState code is below Dead, so any sub-state at or past
 * Dead counts as read.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MessageIsUnread : IAttributeCalculation {
        /// <summary>
        /// Built once per instance from the Dead byte and reused as the comparison bound for
        /// SubState.
        /// </summary>
        private readonly Expression _closed = (byte)AssetState.Dead;
        private IAttributeDefinition _subState;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _subState = assetType.GetAttributeDefinition("SubState");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.LessThan(ctx.GetExpression(_subState), _closed);
        }
    }
}
