/*
 * Exposes a key result's update permission as a boolean by reading its objective's CanUpdate
 * attribute, so a key result is updatable exactly when its objective is.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class CanUpdateKeyResult : IAttributeCalculation {
        protected IAttributeDefinition _okrObjectiveCanUpdate;

        public AttributeType ResultType {
            get {
                return AttributeType.Boolean;
            }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Resolved by token once here; GetExpression depends on this field, so Initialize must
            // run first.
            _okrObjectiveCanUpdate = assetType.GetAttributeDefinition("OkrObjective.CanUpdate");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.OfExpression(ctx.GetExpression(_okrObjectiveCanUpdate));
        }
    }
}
